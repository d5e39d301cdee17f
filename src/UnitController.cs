/*
 * Drives a battle unit each frame. While the battle is paused nothing happens. A dead unit waits
 * for its clip to end and then destroys itself. Otherwise a finished action or damage clip returns
 * the unit to idle, its stun and attack wait count down, and a free unit attacks when an opponent
 * is in reach or else walks along its front. Setup registers the unit with UnitManager and
 * OnDestroy removes it; subclasses build parameters with CreateParameters and may override
 * UpdateAttack and Damage.
 */
using UnityEngine;

/// <summary>
/// A unit of the battle: HP, state clips, walking along its front and attacking opponents in reach
/// through the AttackerController on its object.
/// </summary>
public class UnitController : MonoBehaviour {
	protected const float UNIT_SIZE = 0.5f;
	protected const float ATTACK_INTERVAL = 1.5f;
	private const float HIT_SECONDS = 0.1f;		// how long a swing's hit window stays open

	/// <summary>
	/// Indexed by (int)UnitState, so this order must match that enum's.
	/// </summary>
	private static readonly string[] CLIP_NAMES = { null, "Idle", "Move", "Action_000", "Action_001", "Action_002", "Damage", "Death" };

	private UnitParameters mParameters;
	private AttackerController mAttacker;
	private UnitState mState;
	private float mHP;
	private bool mIsDead;
	private float mStanSeconds;
	protected float mWaitSeconds;			// until the next attack

	public void Setup( UnitParameters iParameters ) {
		mParameters = iParameters;
		mHP = iParameters.HP;
		mIsDead = false;
		mAttacker = GetComponent<AttackerController>();
		if( mAttacker != null ) mAttacker.Setup( this );
		UnitManager.Add( this );
	}

	public UnitParameters GetParameters() {
		return mParameters;
	}

	public float GetHP() {
		return mHP;
	}

	protected void SetHP( float iHP ) {
		// Keeps HP between 0 and the max: a unit with 10 HP hit for 15 falls to 0, not -5.
		mHP = Mathf.Clamp( iHP, 0f, mParameters.HP );
	}

	public bool IsDead() {
		return mIsDead;
	}

	public UnitKind GetKind() {
		return mParameters.Kind;
	}

	public float GetDirection() {
		// With Front forward and a 90° turn about y, the front points to +x and gives 1; any
		// negative x gives -1.
		return ( transform.rotation * mParameters.Front ).x >= 0f ? 1f : -1f;
	}

	public UnitState GetState() {
		return mState;
	}

	public void ChangeState( UnitState iState ) {
		// Asking for the current state again does not restart its clip.
		if( mState == iState ) return;
		mState = iState;
		Animation aAnimation = GetAnimation();
		if( aAnimation != null ) aAnimation.Play( CLIP_NAMES[ (int)iState ] );
	}

	public Animation GetAnimation() {
		EL_FrameAnimation aFrame = GetComponent<EL_FrameAnimation>();
		Animation aAnimation = ( aFrame != null ) ? aFrame.GetAnimation() : null;
		return ( aAnimation != null ) ? aAnimation : animation;
	}

	public virtual bool Damage( float iDamage, float iKnockBack, float iStanSeconds, bool iIsBlow ) {
		// False means nothing happened; true covers both a hit and a kill.
		if( mParameters == null || mParameters.IsInvincible || mIsDead ) return false;

		SetHP( mHP - iDamage );
		if( mHP <= 0f )
		{
			mIsDead = true;
			if( mAttacker != null ) mAttacker.ClearAttacks();
			ChangeState( UnitState.DEATH );
			return true;
		}
		// Knock-back pushes against the facing, and only when it is beyond the unit's tolerance.
		if( iKnockBack > mParameters.KnockBackTolerance ) MoveX( -GetDirection() * iKnockBack );
		// A blow enters the damage clip even with no stun time, and the unit then waits for that
		// clip to end.
		if( iStanSeconds > 0f || iIsBlow )
		{
			mStanSeconds = iStanSeconds;
			ChangeState( UnitState.DAMAGE );
		}
		return true;
	}

	protected static UnitParameters CreateParameters( UnitClass iClass, UnitKind iKind, float iHP, float iSpeed, float iPower, float iReach, float iInterval ) {
		UnitParameters aParameters = new UnitParameters();
		aParameters.Class = iClass;
		aParameters.Kind = iKind;
		// A speed of 0 or less makes a unit that never walks.
		aParameters.Move = ( iSpeed > 0f ) ? MoveType.FRONT : MoveType.NONE;
		aParameters.Action = ActionType.ATTACK;
		aParameters.IsDeathDestroy = true;
		aParameters.Size = UNIT_SIZE;
		aParameters.HP = iHP;
		aParameters.Front = Vector3.forward;
		aParameters.MoveFrontSpeed = iSpeed;
		aParameters.Power = iPower;
		aParameters.Reach = iReach;
		aParameters.Interval = iInterval;
		return aParameters;
	}

	/// <summary>
	/// Opens one hit window of iAttack now, on iAttacker (by default the unit's own), and waits
	/// iInterval seconds before the next.
	/// </summary>
	protected void Attack( UnitState iState, IAttack iAttack, float iInterval, AttackerController iAttacker = null ) {
		AttackerController aAttacker = ( iAttacker != null ) ? iAttacker : mAttacker;
		ChangeState( iState );
		mAttacker.ClearAttacks();
		mAttacker.ClearAlreadyHits();
		aAttacker.ClearAttacks();
		float aSeconds = aAttacker.GetSeconds();
		// The window opens at the attacker's current time and closes HIT_SECONDS later.
		aAttacker.RegisterAttack( aSeconds, aSeconds + HIT_SECONDS, iAttack );
		mWaitSeconds = iInterval;
	}

	/// <summary>
	/// Attacks when an opponent is in reach; true while one is (the unit stops walking).
	/// </summary>
	protected virtual bool UpdateAttack() {
		if( ! UnitManager.IsTargetInReach( this, mParameters.Reach ) ) return false;
		// The swing starts only once mWaitSeconds has run out, so a unit in reach stands still
		// between attacks.
		if( mWaitSeconds <= 0f ) Attack( UnitState.ACTION_000, new UnitAttack( mParameters.Power, mParameters.Reach ), mParameters.Interval );
		return true;
	}

	protected virtual void Awake() {
		mParameters = null;
		mAttacker = null;
		mState = UnitState.NONE;
		mHP = 0f;
		mIsDead = false;
		mStanSeconds = 0f;
		mWaitSeconds = 0f;
	}

	protected virtual void Update() {
		if( BattleManager.IsPause() ) return;

		Animation aAnimation = GetAnimation();
		bool aIsPlaying = ( aAnimation != null && aAnimation.isPlaying );
		if( mIsDead )
		{
			// With no clip playing, the dead unit goes at the next unpaused frame.
			if( ! aIsPlaying && mParameters.IsDeathDestroy ) Destroy( gameObject );
			return;
		}
		// An action or damage clip that has ended returns to idle (also in view mode).
		bool aIsFree = ( mState == UnitState.IDLE || mState == UnitState.MOVE );
		// aIsFree is taken before this change, so a unit returned to idle acts only from the next
		// frame.
		if( ! aIsFree && ! aIsPlaying ) ChangeState( UnitState.IDLE );

		mStanSeconds -= Time.deltaTime;
		// Both timers run down during a stun, so the attack wait keeps counting.
		mWaitSeconds -= Time.deltaTime;
		if( mParameters == null || ! BattleManager.IsBattle() || mStanSeconds > 0f || ! aIsFree ) return;

		if( mParameters.Action != ActionType.NONE && UpdateAttack() )
		{
			if( mState == UnitState.MOVE ) ChangeState( UnitState.IDLE );
			return;
		}
		if( mParameters.Move != MoveType.NONE )
		{
			MoveX( GetDirection() * mParameters.MoveFrontSpeed * Time.deltaTime );
			ChangeState( UnitState.MOVE );
		}
	}

	protected virtual void OnDestroy() {
		// Keeps UnitManager from holding units that no longer exist.
		UnitManager.Remove( this );
	}

	private void MoveX( float iDistance ) {
		Vector3 aPosition = transform.position;
		// Every move, knock-back included, stays within the battle's x range.
		aPosition.x = Mathf.Clamp( aPosition.x + iDistance, BattleManager.POSITION_X_MIN, BattleManager.POSITION_X_MAX );
		transform.position = aPosition;
	}
}
