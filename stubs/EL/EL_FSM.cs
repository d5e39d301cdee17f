// Stand-in for the studio library: EL_FSM and EL_FSMState, a state machine with states keyed by S and owned by O.
using System.Collections.Generic;

public class EL_FSM<S, O>
{
	private O mOwner;
	private Dictionary<S, EL_FSMState<S, O>> mStates = new Dictionary<S, EL_FSMState<S, O>>();
	private EL_FSMState<S, O> mCurrent;

	public void Initialize(O iOwner)
	{
		mOwner = iOwner;
	}

	public void AddState(S iID, EL_FSMState<S, O> iState)
	{
		iState.Setup(iID, mOwner);
		mStates[iID] = iState;
	}

	public S GetCurrentState()
	{
		return mCurrent != null ? mCurrent.GetID() : default(S);
	}

	public void ChangeState(S iID)
	{
		ChangeState(iID, false);
	}

	// The same state is entered again only when forced.
	public void ChangeState(S iID, bool iIsForce)
	{
		if (!iIsForce && mCurrent != null && EqualityComparer<S>.Default.Equals(mCurrent.GetID(), iID)) return;
		if (mCurrent != null) mCurrent.Exit();
		mCurrent = mStates[iID];
		mCurrent.Enter();
	}

	public int Interrupt(int iParameter)
	{
		return mCurrent != null ? mCurrent.Interrupt(iParameter) : 0;
	}

	public void Update()
	{
		if (mCurrent != null) mCurrent.Update();
	}
}

public class EL_FSMState<S, O>
{
	private S mID;
	private O mOwner;

	internal void Setup(S iID, O iOwner)
	{
		mID = iID;
		mOwner = iOwner;
	}

	public S GetID() { return mID; }
	public O GetThis() { return mOwner; }

	public virtual void Enter() { }
	public virtual void Exit() { }
	public virtual void Update() { }
	public virtual int Interrupt(int iParameter) { return 0; }
}
