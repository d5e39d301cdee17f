using UnityEngine;
using System.Collections;

/// <summary>
/// The first battle: lends the player party 1, shows the guide and opens the battle menu's inputs
/// step by step (parties and pause, then cost once a party is summoned, then special arts once the
/// cost has levelled up). Won once, it is finished.
/// </summary>
public class BattleTutorial : MonoBehaviour
{
	private const int PARTY_ID = 1;

	private static bool sIsFinish = false;
	private static bool sIsGuideMessage = true;

	private bool mIsSteer = false;

	public static bool IsFinish()						{ return sIsFinish; }
	public static void SetFinish(bool iIs)				{ sIsFinish = iIs; }
	public static bool IsGuideMessage()					{ return sIsGuideMessage; }
	public static void SetGuideMessage(bool iIs)		{ sIsGuideMessage = iIs; }

	public YieldInstruction Prepare()
	{
		return StartCoroutine(PrepareProcess());
	}

	private IEnumerator PrepareProcess()
	{
		// Party 1 is lent for this battle while the first slot is empty; winning unlocks it.
		if (!sIsFinish && Parties.GetPartySlot(0) == null) {
			Parties.SetPartySlot(0, PARTY_ID);
			BattleManager.GetBattleMenu().UpdatePartyUI();
		}
		yield return null;
	}

	public void Boot()
	{
		if (sIsGuideMessage) {
			// The battle waits while the guide is read.
			BattleManager.Pause();
			GUIManager.BootCommonDialogOK(gameObject, GameStrings.GetString("Tutorial_Guide"));
			SetGuideMessage(false);
		}
		mIsSteer = !sIsFinish;
		if (mIsSteer) {
			Steer();
		}
	}

	private void OnDialogFinish(ELEZ_Dialog iDialog)
	{
		BattleManager.Resume();
	}

	private void Update()
	{
		if (!mIsSteer) {
			return;
		}
		if (BattleManager.IsBattle()) {
			Steer();
			return;
		}
		mIsSteer = false;
		if (BattleManager.IsVictory()) {
			SetFinish(true);
			// Menu_Result has already saved the win, before this frame.
			GameData.Save(true);
		}
	}

	private void Steer()
	{
		Menu_Battle aMenu = BattleManager.GetBattleMenu();
		CostController aCost = BattleManager.GetCostController();
		aMenu.SetIsParty(true);
		aMenu.SetIsPause(true);
		aMenu.SetIsCost(BattleManager.GetPartyGate().GetCreateCount() > 0);
		aMenu.SetIsSpecialArts(aCost.GetLevel() > 1);
	}
}
