using UnityEngine;

/// <summary>
/// A placed gadget: stands still and attacks opponents in reach every Interval of its level.
/// </summary>
public class GadgetController : UnitController {
	public void Setup( Gadget iGadget ) {
		Gadget.Level aLevel = iGadget.GetCurrentLevel();
		UnitParameters aParameters = CreateParameters( UnitClass.GADGET, UnitKind.PARTY, aLevel.HP, 0f, aLevel.Power, aLevel.Reach, aLevel.Interval );
		// A gadget without HP cannot be broken.
		aParameters.IsInvincible = ( aLevel.HP <= 0f );
		Setup( aParameters );
		ChangeState( UnitState.IDLE );
	}

	public void SetupViewMode( Gadget iGadget ) {
		ChangeState( UnitState.IDLE );
	}
}
