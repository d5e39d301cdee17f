/*
 * Attack piece that takes its kind, direction and hit bookkeeping from a parent attacker, while
 * its position comes from its own transform. Hits it reports land in the parent's already-hit set,
 * so a unit hit by either counts as hit for both.
 */
using UnityEngine;

public class AttackerChild : AttackerController {
	private AttackerController mParent = null;

	public void Setup( AttackerController iParent ) {
		mParent = iParent;
		// Borrows the parent's unit and leaves the child's own attack null.
		Setup( mParent.GetUnit() );
	}

	public override UnitKind GetKind() {
		return mParent.GetKind();
	}

	public override float GetDirection() {
		return mParent.GetDirection();
	}

	public override float GetPosition() {
		return transform.position.x;
	}

	public override bool IsAlreadyHit ( UnitController iUnit ) {
		return mParent.IsAlreadyHit( iUnit );
	}

	public override void CallbackHit( UnitController iUnit ) {
		mParent.CallbackHit( iUnit );
	}

	protected override void Awake () {
		base.Awake ();

		// The parent is cleared on creation, so Setup must run before any overridden getter is
		// called.
		mParent = null;
	}
}
