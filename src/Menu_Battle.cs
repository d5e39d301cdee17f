/*
 * Battle HUD menu that turns button presses into summons, special arts, cost level-ups and
 * pausing. It also refreshes gauges, status icons and slot icons from the battle and slot data.
 * The m-flags gate each control; BringIn enables all of them except the healing marker, and the
 * Set methods toggle them. Opening any child menu except the result screen pauses the battle, and
 * dismissing it resumes.
 */
using UnityEngine;

public class Menu_Battle : ELEZ_Menu
{
	private const string PAUSE_MENU_NAME = "Menu_Pause";
	private const string RESULT_MENU_NAME = "Menu_Result";
	private const string PARTY_BUTTON_PREFIX = "Party_";
	private const string SPECIAL_ART_BUTTON_PREFIX = "SpecialArt_";
	
	public UI_Cost	Cost;
	public ELEZ_Gauge	StageGauge;
	public SpriteText	StageValue;
	public ELEZ_Gauge	HPGauge;
	public Transform	HealingHP;
	public SpriteText	DropCoin;
	public GameObject	StatusAttack;
	public GameObject	StatusDefence;
	public GameObject	StatusSpeed;
	public UI_PartySlot[]	PartySlots;
	public UI_SpecialArtSlot[]	SpecialArtSlots;
	public UI_ItemSlot	ItemSlot;
	public SpriteText	ItemCount;
	
	private bool mIsPause;
	private bool mIsCost;
	private bool mIsParty;
	private bool mIsSpecialArts;
	private bool mIsHealingHP;
	
#region events

	public void SetIsPause(bool iIs)
	{
		mIsPause = iIs;
	}

	public void SetIsCost(bool iIs)
	{
		mIsCost = iIs;
	}

	public void SetIsParty(bool iIs)
	{
		mIsParty = iIs;
	}

	public void SetIsSpecialArts(bool iIs)
	{
		mIsSpecialArts = iIs;
	}

	public void SetHealingHP(bool iIs)
	{
		mIsHealingHP = iIs;
	}

	/// <summary>
	/// Presses are ignored during scene changes, outside battle or while paused. Party buttons
	/// always return here. Special-art buttons skip the rest of the chain, which then tests cost,
	/// the "Pause" name and finally the base handler.
	/// </summary>
	public override void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if (SceneManager.IsChangeScene()) {
			return;
		}

		if (!BattleManager.IsBattle()) {
			return;
		}

		if (BattleManager.IsPause()) {
			return;
		}

		// パーティーボタン
		string aPartySlotID = GetValueFromPrefix(iButton.name, PARTY_BUTTON_PREFIX);
		if (aPartySlotID != null) {
			int aPartySlot;
			// The text after "Party_" is the slot index, so "Party_2" uses PartySlots[2]; a
			// non-numeric suffix does nothing.
			if (mIsParty && int.TryParse(aPartySlotID, out aPartySlot)) {
				if (PartySlots[aPartySlot].IsCastable() && PartySlots[aPartySlot].IsSummon()) {
					CostController aCostController = BattleManager.GetCostController();
					Party aParty = Parties.GetPartySlot(aPartySlot);
					// The party's cost is spent before one unit of that party ID is generated at
					// the party gate and the slot is marked cast.
					aCostController.AddCost(-aParty.Cost);
				
					Gate_Party aPartyGate = BattleManager.GetPartyGate();
					aPartyGate.GenerateRandom(aParty.ID, 1);
					PartySlots[aPartySlot].Cast();
				}
			}
			return;
		}

		// 必殺技ボタン
		string aSpecialArtSlotID = GetValueFromPrefix(iButton.name, SPECIAL_ART_BUTTON_PREFIX);
		if (aSpecialArtSlotID != null) {
			int aSpecialArtSlot;
			if (mIsSpecialArts && int.TryParse(aSpecialArtSlotID, out aSpecialArtSlot)) {
				// The slot is marked cast only when the player accepts the special art; an
				// uncastable slot never reaches the player.
				if (SpecialArtSlots[aSpecialArtSlot].IsCastable() &&
					BattleManager.GetPlayer().ActionSpecialArt(SpecialArtSlots[aSpecialArtSlot].GetSpecialArt())
					) {
					SpecialArtSlots[aSpecialArtSlot].Cast();
				}
			}
		}

		// コスト
		else if (iButton.name == Cost.name) {
			if (mIsCost) {
				CostController aCostController = BattleManager.GetCostController();
				aCostController.LevelUp();
			}
		}

		// ポーズ
		else if (iButton.name == "Pause") {
			if (mIsPause) {
				GUIManager.BootChildMenu(this, PAUSE_MENU_NAME);
			}
		
		}

		// その他
		else {
			base.OnButtonPressed(iButton);
		}
	}

#endregion

	public void UpdateStatus()
	{
		DropCoin.Text = DropItems.GetCoin().ToString();
		PlayerController aPlayer = BattleManager.GetPlayer();
		// Each status icon shows only while the player exists and the matching rate is above 1.0.
		StatusAttack.SetActiveRecursively(aPlayer != null && aPlayer.GetAttackRate() > 1.0f);
		StatusDefence.SetActiveRecursively(aPlayer != null && aPlayer.GetDefenceRate() > 1.0f);
		StatusSpeed.SetActiveRecursively(aPlayer != null && aPlayer.GetSpeedRate() > 1.0f);
		
		if (mIsHealingHP) {
			if (!HealingHP.gameObject.active) {
				HealingHP.gameObject.SetActiveRecursively(true);
			}
			// The healing marker follows the HP gauge's end point but keeps its own depth.
			Vector3 aPos = HPGauge.GetEnd();
			aPos.z = HealingHP.localPosition.z;
			HealingHP.localPosition = aPos;
		} else {
			if (HealingHP.gameObject.active) {
				HealingHP.gameObject.SetActiveRecursively(false);
			}
		}

		// The item slot shows the awamori item only while at least one slot holds it, with a label
		// such as "x2"; otherwise it shows ID 0 and an empty label.
		int aItemCount = Items.GetItemSlotCount(Items.ITEM_ID_AWAMORI);
		ItemSlot.SetItemID(aItemCount == 0 ? 0 : Items.ITEM_ID_AWAMORI);
		ItemCount.Text = (aItemCount == 0 ? string.Empty : "x" + aItemCount.ToString());
	}

	public void UpdatePartyUI()
	{
		for (int i = 0; i < PartySlots.Length; i++) {
			UI_PartySlot aUI = PartySlots[i];
			Party aParty = Parties.GetPartySlot(i);
			aUI.SetPartyID(aParty != null ? aParty.ID : 0);
		}
	}

	public void UpdateSpecialArtsUI()
	{
		for (int i = 0; i < SpecialArtSlots.Length; i++) {
			UI_SpecialArtSlot aUI = SpecialArtSlots[i];
			SpecialArt aSpecialArt = SpecialArts.GetSpecialArtSlot(i);
			aUI.SetSpecialArtID(aSpecialArt != null ? aSpecialArt.ID : 0);
		}
	}

#region Callbacks ELEZ_Menu

	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn (iResumeObject);
		
		mIsPause = true;
		mIsCost = true;
		mIsParty = true;
		mIsSpecialArts = true;
		mIsHealingHP = false;

		// 出撃パーティ指定
		UpdatePartyUI();

		// 必殺技指定
		UpdateSpecialArtsUI();
		
		// ステータス初期化
		UpdateStatus();
	}
	
	protected override void OnBringIn(ELEZ_Menu iMenu) 
	{
		// リザルト画面以外のときはポーズ
		if (iMenu.name != RESULT_MENU_NAME) {
			// The battle is paused before the base class brings in the child menu.
			BattleManager.Pause();
		}
		base.OnBringIn(iMenu);
	}
	
	protected override void OnDismissFinish(ELEZ_Menu iMenu) 
	{
		base.OnDismissFinish(iMenu);
		
		// リザルト画面以外のときはレジューム
		if (iMenu.name != RESULT_MENU_NAME) {
			// Resume waits until the base dismissal has finished.
			BattleManager.Resume();
		}
	}

#endregion
}
