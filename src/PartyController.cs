using UnityEngine;

/// <summary>
/// A summoned ally: walks toward the enemies with its party's current level values.
/// </summary>
public class PartyController : UnitController {
	public void Setup( Party iParty ) {
		Party.Level aLevel = iParty.GetCurrentLevel();
		Setup( CreateParameters( UnitClass.PARTY, UnitKind.PARTY, aLevel.HP, aLevel.Speed, aLevel.Power, aLevel.Reach, ATTACK_INTERVAL ) );
		ChangeState( UnitState.IDLE );
	}

	public void SetupViewMode( Party iParty, bool iIsViewMode ) {
		ChangeState( UnitState.IDLE );
	}
}
