using UnityEngine;

public enum UnitClass {
	PLAYER,
	PARTY,
	ENEMY,
	GADGET,
	OTHER,
}

public enum UnitKind {
	PARTY,
	ENEMY,
}

public enum MoveType {
	NONE,
	FRONT,
}

public enum ActionType {
	NONE,
	ATTACK,
}

/// <summary>
/// NONE until the first ChangeState; the order matches UnitController's clip names.
/// </summary>
public enum UnitState {
	NONE,
	IDLE,
	MOVE,
	ACTION_000,
	ACTION_001,
	ACTION_002,
	DAMAGE,
	DEATH,
}

/// <summary>
/// A unit's set-up values. Class, Kind, Move, Action, IsInvincible, IsDeathDestroy, Size, HP,
/// KnockBackTolerance, Front, MoveFrontSpeed, Power, Reach and Interval drive the battle; the rest
/// are kept as data.
/// </summary>
public class UnitParameters {
	public UnitClass Class;
	public UnitKind Kind;
	public MoveType Move;
	public ActionType Action;
	public bool IsHPGauge;
	public bool IsInvincible;
	public bool IsDeathDestroy;
	public float Size;
	public float HP;
	public float KnockBackTolerance;
	public Vector3 Front;
	public float MoveFrontSpeed;
	public float MoveBackSpeed;
	public bool IsRunnable;
	public float RunBackSeconds;
	public float RunBackSpeed;
	public float RotateFrontSpeed;
	public float RotateBackSpeed;
	public float Power;
	public float Reach;
	public float Interval;		// seconds between attacks
}

public interface IAttack {
	float GetDamage();
	float GetKnockBack();
	float GetStanSeconds();
	bool IsBlow();
	float GetReach();
}

public interface IAttacker {
	UnitKind GetKind();
	float GetDirection();
	float GetPosition();
	bool IsAlreadyHit( UnitController iUnit );
	void CallbackHit( UnitController iUnit );
}

public class UnitAttack : IAttack {
	private float mDamage;
	private float mKnockBack;
	private float mStanSeconds;
	private bool mIsBlow;
	private float mReach;

	public UnitAttack( float iDamage, float iReach ) : this( iDamage, 0f, 0f, false, iReach ) {
	}

	public UnitAttack( float iDamage, float iKnockBack, float iStanSeconds, bool iIsBlow, float iReach ) {
		mDamage = iDamage;
		mKnockBack = iKnockBack;
		mStanSeconds = iStanSeconds;
		mIsBlow = iIsBlow;
		mReach = iReach;
	}

	public float GetDamage()		{ return mDamage; }
	public float GetKnockBack()		{ return mKnockBack; }
	public float GetStanSeconds()	{ return mStanSeconds; }
	public bool IsBlow()			{ return mIsBlow; }
	public float GetReach()			{ return mReach; }
}
