// Stand-in for the studio library: ELEZ_Menu (the menu life cycle) and ELEZ_Dialog (message with Yes/No or OK).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ELEZ_Menu : MonoBehaviour
{
	// "Name:seconds,..."; a tween counts frames (30 a second, unscaled), an unknown one ends at once.
	public string Tweens;

	private static List<ELEZ_Menu> sBootedMenus = new List<ELEZ_Menu>();

	private Dictionary<string, int> mTweenFrames;
	private Dictionary<string, int> mTweenEnds;
	private bool mIsBoot;
	private bool mIsEnable;
	private bool mIsDismiss;
	private GameObject mResumeObject;
	private ELEZ_Menu mParent;
	// Parts the prefab lays out of view (inactive) until a tween brings them in.
	private List<GameObject> mOutOfView = new List<GameObject>();

	// Booted menus in boot order, the topmost last.
	public static List<ELEZ_Menu> GetBootedMenus()
	{
		sBootedMenus.RemoveAll(aMenu => aMenu == null);
		return sBootedMenus;
	}

	public bool IsBoot() { return mIsBoot; }
	public bool IsEnable() { return mIsEnable; }
	public virtual void SetEnable(bool iEnable) { mIsEnable = iEnable; }

	public void Boot(GameObject iResumeObject)
	{
		mParent = null;
		mIsDismiss = false;
		gameObject.SetActiveRecursively(true);
		foreach (GameObject aPart in mOutOfView) aPart.SetActiveRecursively(false);
		mIsBoot = true;
		sBootedMenus.Remove(this);
		sBootedMenus.Add(this);
		BringIn(iResumeObject);
	}

	public void BootChild(ELEZ_Menu iParent)
	{
		Boot(iParent.gameObject);
		mParent = iParent;
		iParent.OnBringIn(this);
	}

	public void Terminate()
	{
		if (!mIsBoot || mIsDismiss) return;
		mIsDismiss = true;
		SetEnable(false);
		ExecuteTween("Dismiss");
		StartCoroutine(DismissProcess());
	}

	private IEnumerator DismissProcess()
	{
		while (IsExecutingTween("Dismiss")) yield return null;
		if (!mIsDismiss) yield break;	// booted again meanwhile
		mIsDismiss = false;
		mIsBoot = false;
		sBootedMenus.Remove(this);
		gameObject.SetActiveRecursively(false);
		ELEZ_Menu aResume = GetResumeMenu();
		if (aResume != null && aResume.mIsBoot && !aResume.mIsDismiss) aResume.SetEnable(true);
		if (mParent != null) mParent.OnDismissFinish(this);
	}

	private ELEZ_Menu GetResumeMenu()
	{
		return mResumeObject != null ? mResumeObject.GetComponent<ELEZ_Menu>() : null;
	}

	protected virtual void Awake()
	{
		mTweenFrames = new Dictionary<string, int>();
		mTweenEnds = new Dictionary<string, int>();
		foreach (Transform aPart in GetComponentsInChildren<Transform>(true)) if (!aPart.gameObject.active) mOutOfView.Add(aPart.gameObject);
		if (string.IsNullOrEmpty(Tweens)) return;
		foreach (string aTween in Tweens.Split(',')) {
			string[] aPair = aTween.Split(':');
			mTweenFrames[aPair[0].Trim()] = (int)Math.Round(float.Parse(aPair[1], CultureInfo.InvariantCulture) * 30f);
		}
	}

	// The resume object's menu takes no input until this one ends.
	protected virtual void BringIn(GameObject iResumeObject)
	{
		mResumeObject = iResumeObject;
		ELEZ_Menu aResume = GetResumeMenu();
		if (aResume != null && aResume != this && aResume.mIsBoot) aResume.SetEnable(false);
		SetEnable(true);
		ExecuteTween("BringIn");
	}

	protected virtual void OnBringIn(ELEZ_Menu iMenu) { }
	protected virtual void OnDismissFinish(ELEZ_Menu iMenu) { }

	public virtual void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if (iButton.name == "Close" || iButton.name == "Back") Terminate();
	}

	protected string GetValueFromPrefix(string iName, string iPrefix)
	{
		return iName.StartsWith(iPrefix, StringComparison.Ordinal) ? iName.Substring(iPrefix.Length) : null;
	}

	protected void ExecuteTween(string iName)
	{
		int aFrames;
		mTweenFrames.TryGetValue(iName, out aFrames);
		mTweenEnds[iName] = Time.frameCount + aFrames;
	}

	// The target child slides into view with a tween named "...In", out of it with any other; headless, in view is active.
	protected void ExecuteTween(string iName, string iTarget)
	{
		ExecuteTween(iName);
		Transform aTarget = transform.Find(iTarget);
		if (aTarget != null) aTarget.gameObject.SetActiveRecursively(iName.EndsWith("In", StringComparison.Ordinal));
	}

	protected bool IsExecutingTween(string iName)
	{
		int aEnd;
		return mTweenEnds.TryGetValue(iName, out aEnd) && Time.frameCount < aEnd;
	}

	protected void CallbackMessage(string iMessage, object iValue)
	{
		if (mResumeObject != null) mResumeObject.SendMessage(iMessage, iValue, SendMessageOptions.DontRequireReceiver);
	}
}

public class ELEZ_Dialog : ELEZ_Menu
{
	public SpriteText Message;

	private bool mIsYesNo;
	private int mResult;

	public void Setup(string iMessage, bool iIsYesNo)
	{
		Message.Text = iMessage;
		mIsYesNo = iIsYesNo;
		ShowButtons(transform);
	}

	public int GetResult() { return mResult; }

	public override void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if (iButton.name != "Yes" && iButton.name != "No" && iButton.name != "OK") {
			base.OnButtonPressed(iButton);
			return;
		}
		mResult = iButton.name == "Yes" ? 1 : 0;
		Terminate();
		CallbackMessage("OnDialogFinish", this);
	}

	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);
		ShowButtons(transform);
	}

	// Yes and No for a question, OK for a notice, wherever they sit below the dialog.
	private void ShowButtons(Transform iParent)
	{
		foreach (Transform aChild in iParent) {
			if (aChild.name == "Yes" || aChild.name == "No") aChild.gameObject.SetActiveRecursively(mIsYesNo);
			else if (aChild.name == "OK") aChild.gameObject.SetActiveRecursively(!mIsYesNo);
			else ShowButtons(aChild);
		}
	}
}
