/*
 * Runs timed attack windows for a unit and records which units have already been hit. Attacks are
 * registered with start and end times measured on the controller's own counter, which advances a
 * fixed 1/30 each unpaused frame. Every frame, each attack whose window contains the counter is
 * passed to UnitManager.DoAttack.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A window is active while Start &lt;= elapsed counter &lt; End.
/// </summary>
public class AttackInformation {
	public float Start;
	public float End;
	public IAttack Attack;
	public AttackInformation( float iStart, float iEnd, IAttack iAttack ) {
		Start = iStart;
		End = iEnd;
		Attack = iAttack;
	}
}

public class AttackerController : MonoBehaviour, IAttacker {
	private UnitController mUnit;
	private IAttack mAttack;
	private List<AttackInformation> mAttacks;
	private HashSet<UnitController> mAlreadyHits;

	/// <summary>
	/// Advances by a fixed step per frame, not by real time, so windows are effectively counted in
	/// frames.
	/// </summary>
	private float mSeconds;

	public void Setup( UnitController iUnit ) {
		Setup( iUnit, null );
	}

	public void Setup ( UnitController iUnit, IAttack iAttack ) {
		mUnit = iUnit;
		mAttack = iAttack;
	}
	
	public UnitController GetUnit() {
		return mUnit;
	}

	public IAttack GetAttack() {
		return mAttack;
	}

	public virtual UnitKind GetKind() {
		return mUnit.GetKind();
	}
	
	public virtual float GetDirection() {
		return mUnit.GetDirection();
	}

	public virtual float GetPosition() {
		return transform.position.x;
	}

	public void ClearAttacks() {
		mAttacks.Clear();
	}

	public void RegisterAttack( float iStart, float iEnd, IAttack iAttack ) {
		RegisterAttack( new AttackInformation( iStart, iEnd, iAttack ) );
	}

	public void RegisterAttack( AttackInformation iAttack ) {
		mAttacks.Add( iAttack );
	}

	public float GetSeconds() {
		return mSeconds;
	}

	/// <summary>
	/// Units stay in the set from CallbackHit until ClearAlreadyHits is called.
	/// </summary>
	public virtual bool IsAlreadyHit( UnitController iUnit ) {
		return mAlreadyHits.Contains( iUnit );
	}
	public virtual void CallbackHit( UnitController iUnit ) {
		mAlreadyHits.Add( iUnit );
	}
	public void ClearAlreadyHits() {
		mAlreadyHits.Clear();
	}

	protected virtual void Awake () {
		mUnit = null;
		mAttack = null;
		mAttacks = new System.Collections.Generic.List<AttackInformation>();
		mAlreadyHits = new System.Collections.Generic.HashSet<UnitController>();

		mSeconds = 0f;
	}

	protected virtual void Update () {
		// Returning before the increment freezes the counter while paused.
		if( BattleManager.IsPause() ) return;

		if( mUnit != null )
		{
			foreach( AttackInformation aAttack in mAttacks )
			{
				// Example: Start 0 and End 0.05 match the counter at 0 and about 0.033, so the
				// attack runs for two frames.
				if( aAttack.Start > mSeconds ) continue;
				if( aAttack.End <= mSeconds ) continue;

				UnitManager.DoAttack( this, aAttack.Attack );
			}
		}

		// The counter keeps running even when no unit is set.
		mSeconds += 1f / 30f;
	}

	/// <summary>
	/// Both collections are emptied before being released.
	/// </summary>
	protected virtual void OnDestroy() {
		ClearAttacks();
		ClearAlreadyHits();
		
		mUnit = null;
		mAttack = null;
		mAlreadyHits = null;
		mAttacks = null;
	}
}
