using UnityEngine;

/// <summary>
/// The player behind the party gate: attacks by itself (short power near, long power far), casts
/// special arts, heals with a slotted item 1 when low and takes the slotted items 2 to 4 as rates.
/// </summary>
public class PlayerController : UnitController {
	private const float SHORT_REACH = 3f;
	private const float LONG_REACH = 12f;
	private const float SPECIAL_ART_KNOCK_BACK = 2f;
	private const float SPECIAL_ART_STAN_SECONDS = 1f;
	private const float HEAL_HP_RATE = 0.3f;		// HP rate below which item 1 is used
	private const float HEAL_SECONDS = 2f;

	private float mPowerShort;
	private float mPowerLong;
	private float mRecoveryHP;			// HP per second
	private float mAttackRate;
	private float mDefenceRate;
	private float mSpeedRate;
	private float mHealSeconds;
	private float mHealSpeed;			// HP per second while healing
	private AttackerChild mAttackerChild;	// the ranged attack's hitbox, ahead at the short reach

	public void Setup() {
		PlayerStatus aStatusHP = PlayerStatuses.GetStatus( PlayerStatus.ID_PLAYER_HP );
		mPowerShort = PlayerStatuses.GetStatus( PlayerStatus.ID_PLAYER_ATTACK_SHORT ).GetPowerShort();
		mPowerLong = PlayerStatuses.GetStatus( PlayerStatus.ID_PLAYER_ATTACK_LONG ).GetPowerLong();
		mRecoveryHP = aStatusHP.GetRecoveryHP();
		mAttackRate = UseRateItem( Item.ID_ATTACK_UP );
		mDefenceRate = UseRateItem( Item.ID_DEFENCE_UP );
		mSpeedRate = UseRateItem( Item.ID_SPEED_UP );

		UnitParameters aParameters = CreateParameters( UnitClass.PLAYER, UnitKind.PARTY, aStatusHP.GetHP(), 0f, mPowerShort, SHORT_REACH, ATTACK_INTERVAL / mSpeedRate );
		// The player stays until BattleManager has seen its death clip end.
		aParameters.IsDeathDestroy = false;
		// Stands on the gate with no size of its own, so a blow that reaches it reaches the gate too.
		aParameters.Size = 0f;
		Setup( aParameters );
		mAttackerChild = GetComponentInChildren<AttackerChild>();
		mAttackerChild.transform.localPosition = aParameters.Front * SHORT_REACH;
		mAttackerChild.Setup( GetComponent<AttackerController>() );
		ChangeState( UnitState.IDLE );
	}

	public void SetupViewMode( bool iIsViewMode ) {
		ChangeState( UnitState.IDLE );
	}

	public bool ActionSpecialArt( SpecialArt iSpecialArt ) {
		// View mode: the clip only.
		if( GetParameters() == null )
		{
			ChangeState( UnitState.ACTION_002 );
			return true;
		}
		if( IsDead() || GameDebug.IsPlayerNoAttack() ) return false;

		SpecialArt.Level aLevel = iSpecialArt.GetCurrentLevel();
		Attack( UnitState.ACTION_002, new UnitAttack( aLevel.Power * mAttackRate, SPECIAL_ART_KNOCK_BACK, SPECIAL_ART_STAN_SECONDS, true, aLevel.Reach ), GetParameters().Interval );
		return true;
	}

	public float GetAttackRate() {
		return mAttackRate;
	}

	public float GetDefenceRate() {
		return mDefenceRate;
	}

	public float GetSpeedRate() {
		return mSpeedRate;
	}

	public override bool Damage( float iDamage, float iKnockBack, float iStanSeconds, bool iIsBlow ) {
		if( GameDebug.IsPlayerNoDamage() ) return false;

		bool aIsDamage = base.Damage( iDamage / mDefenceRate, iKnockBack, iStanSeconds, iIsBlow );
		UpdateMenu();
		return aIsDamage;
	}

	protected override bool UpdateAttack() {
		bool aIsShort = UnitManager.IsTargetInReach( this, SHORT_REACH );
		if( ! aIsShort && ! UnitManager.IsTargetInReach( this, LONG_REACH ) ) return false;

		if( mWaitSeconds <= 0f && ! GameDebug.IsPlayerNoAttack() )
		{
			if( aIsShort ) Attack( UnitState.ACTION_000, new UnitAttack( mPowerShort * mAttackRate, SHORT_REACH ), GetParameters().Interval );
			else Attack( UnitState.ACTION_001, new UnitAttack( mPowerLong * mAttackRate, LONG_REACH - SHORT_REACH ), GetParameters().Interval, mAttackerChild );
		}
		return true;
	}

	protected override void Awake() {
		base.Awake();
		mAttackRate = 1f;
		mDefenceRate = 1f;
		mSpeedRate = 1f;
		mHealSeconds = 0f;
	}

	protected override void Update() {
		base.Update();
		if( GetParameters() == null || BattleManager.IsPause() || ! BattleManager.IsBattle() || IsDead() ) return;

		float aHPMax = GetParameters().HP;
		if( mHealSeconds > 0f )
		{
			mHealSeconds -= Time.deltaTime;
			SetHP( GetHP() + mHealSpeed * Time.deltaTime );
		}
		else if( GetHP() < aHPMax * HEAL_HP_RATE && UseItem( Item.ID_HEAL_HP ) )
		{
			// Item 1's Rate is the share of the max HP it restores.
			mHealSpeed = aHPMax * Items.GetItem( Item.ID_HEAL_HP ).Rate / HEAL_SECONDS;
			mHealSeconds = HEAL_SECONDS;
		}
		SetHP( GetHP() + mRecoveryHP * Time.deltaTime );
		UpdateMenu();
	}

	private void UpdateMenu() {
		Menu_Battle aMenu = BattleManager.GetBattleMenu();
		if( aMenu == null ) return;

		aMenu.SetHealingHP( mHealSeconds > 0f && ! IsDead() );
		aMenu.HPGauge.SetValue( GetHP() / GetParameters().HP );
		aMenu.UpdateStatus();
	}

	private float UseRateItem( int iItemID ) {
		return UseItem( iItemID ) ? 1f + Items.GetItem( iItemID ).Rate : 1f;
	}

	/// <summary>
	/// Takes one slotted iItemID out of its slot and the owned count; false when none is slotted.
	/// </summary>
	private bool UseItem( int iItemID ) {
		for( int i = 0; i < Items.SLOT_MAX; i++ )
		{
			Item aItem = Items.GetItemSlot( i );
			if( aItem == null || aItem.ID != iItemID ) continue;

			Items.SetItemSlot( i, 0 );
			aItem.AddPossessCount( -1 );
			return true;
		}
		return false;
	}
}
