using UnityEngine;

/// <summary>
/// An enemy from the enemy gate; HP and power scaled by the placement's rate; its death drops its
/// coin and maybe an item.
/// </summary>
public class EnemyController : UnitController {
	private Enemy mEnemy;

	public void Setup( Enemy iEnemy, float iRate ) {
		mEnemy = iEnemy;
		Setup( CreateParameters( UnitClass.ENEMY, UnitKind.ENEMY, iEnemy.HP * iRate, iEnemy.Speed, iEnemy.Power * iRate, iEnemy.Reach, ATTACK_INTERVAL ) );
		ChangeState( UnitState.IDLE );
	}

	public override bool Damage( float iDamage, float iKnockBack, float iStanSeconds, bool iIsBlow ) {
		if( ! base.Damage( iDamage, iKnockBack, iStanSeconds, iIsBlow ) ) return false;

		if( IsDead() )
		{
			DropItems.AddCoin( mEnemy.Coin );
			Item aItem = Items.Lottery();
			if( aItem != null ) DropItems.AddItem( aItem );
		}
		return true;
	}
}
