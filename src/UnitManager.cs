using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The live units of the battle and the hit test between them (along x only).
/// </summary>
public static class UnitManager {
	private static List<UnitController> sUnits = new List<UnitController>();

	public static void Add( UnitController iUnit ) {
		if( ! sUnits.Contains( iUnit ) ) sUnits.Add( iUnit );
	}

	public static void Remove( UnitController iUnit ) {
		sUnits.Remove( iUnit );
	}

	public static int GetClassCount( UnitClass iClass ) {
		Prune();
		int aCount = 0;
		foreach( UnitController aUnit in sUnits )
		{
			if( aUnit.GetParameters().Class == iClass ) aCount++;
		}
		return aCount;
	}

	public static void DoAttack( IAttacker iAttacker, IAttack iAttack ) {
		Prune();
		foreach( UnitController aUnit in sUnits.ToArray() )
		{
			if( ! IsTarget( aUnit, iAttacker.GetKind(), iAttacker.GetPosition(), iAttacker.GetDirection(), iAttack.GetReach() ) ) continue;
			if( iAttacker.IsAlreadyHit( aUnit ) ) continue;

			aUnit.Damage( iAttack.GetDamage(), iAttack.GetKnockBack(), iAttack.GetStanSeconds(), iAttack.IsBlow() );
			iAttacker.CallbackHit( aUnit );
		}
	}

	/// <summary>
	/// True when an opponent of iUnit stands within iReach in front of it.
	/// </summary>
	public static bool IsTargetInReach( UnitController iUnit, float iReach ) {
		Prune();
		foreach( UnitController aUnit in sUnits )
		{
			if( IsTarget( aUnit, iUnit.GetKind(), iUnit.transform.position.x, iUnit.GetDirection(), iReach ) ) return true;
		}
		return false;
	}

	private static bool IsTarget( UnitController iUnit, UnitKind iKind, float iPosition, float iDirection, float iReach ) {
		float aDistance = ( iUnit.transform.position.x - iPosition ) * iDirection;
		return iUnit.GetKind() != iKind && ! iUnit.IsDead() && aDistance >= 0f && aDistance <= iReach + iUnit.GetParameters().Size;
	}

	// Drops units whose objects went without OnDestroy (a world reset).
	private static void Prune() {
		sUnits.RemoveAll( aUnit => aUnit == null );
	}
}
