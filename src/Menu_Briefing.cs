/*
 * Pre-battle setup menu that walks through party, special-art and item selection steps and assigns
 * choices to the shared slot lists of Parties, SpecialArts and Items. BringIn rebuilds one
 * scroll-list entry per unlocked party, unlocked special art and item, then advances to the first
 * step. Each slot change calls UpdateStatus, which redraws slot icons, list entries and the stat
 * rates derived from slotted items. Step changes play tweens and block input until both tweens
 * finish. Stepping past either end requests the main menu or the battle scene.
 */
using UnityEngine;

public class Menu_Briefing : ELEZ_Menu
{
	public SpriteText	UnitSelectLabel;
	public SpriteText	SkillSelectLabel;
	public SpriteText	ItemSelectLabel;

	public SpriteText	StageLabel;
	public SpriteText	StageValue;
	public SpriteText	HP;			// HP増加率を表示
	public SpriteText	Attack;		// 攻撃増加率を表示
	public SpriteText	Speed;		// 速力増加率を表示

	public UI_ScrollList	PartySelects = null;
	public UI_ScrollList	SpecialArtsSelects = null;
	public UI_ScrollList	ItemSelects = null;

	public UI_SelectItem	SelectItemUI = null;

	public UI_PartySlot[]	PartySlots = null;
	public UI_SpecialArtSlot[]	SpecialArtSlots = null;
	public UI_ItemSlot[]	ItemSlots = null;

	public GameObject	ArrowLeft = null;
	public GameObject	ArrowRight = null;

	/// <summary>
	/// FIRST and LAST are never shown: reaching either one leaves the menu instead of changing the
	/// step.
	/// </summary>
	private enum Step
	{
		FIRST,
		PARTY,
		SPECIAL_ARTS,
		ITEM,

		LAST,
	};
	
	// Selectの選択肢にインスタンスを追加・削除する事はできないので
	// 上記で1Prefabインスタンスを作成し必要数張付ける。
	private System.Collections.Generic.List<UI_SelectItem>
		mSelectItemUIs = null;

	private const string PARTY_SLOT_PREFIX = "Party_";
	private const string SPECIAL_ART_SLOT_PREFIX = "SpecialArt_";
	private const string ITEM_SLOT_PREFIX = "Item_";

	private Step	mStep;
	/// <summary>
	/// True from a step change until Update sees both step tweens finished; presses are ignored
	/// meanwhile.
	/// </summary>
	private bool	mIsStepping;
	

	// ************************************************************

	public override void SetEnable(bool iEnable)
	{
		// The scroll lists are enabled and disabled together with the menu.
		base.SetEnable(iEnable);
		PartySelects.SetEnabled(iEnable);
		SpecialArtsSelects.SetEnabled(iEnable);
		ItemSelects.SetEnabled(iEnable);
	}

	public override void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if (SceneManager.IsChangeScene()) {
			return;
		}

		if (mIsStepping) {
			return;
		}

		// 前のステップへ
		if (iButton.name == "Back") {
			PreviousStep();
			return;
		}
		// 次のステップへ
		else if (iButton.name == "Next") {
			NextStep();
			return;
		}
		// リストの選択肢
		else if(iButton.IsParameter<SelectItem>()) {
			SelectItem aSelectItem = iButton.GetParameter<SelectItem>();
			switch (aSelectItem.GetItemType()) {
				case SelectItemType.PARTY:
					Parties.AddPartySlot(aSelectItem.GetID());
					break;
				case SelectItemType.SPECIAL_ARTS:
					SpecialArts.AddSpecialArtSlot(aSelectItem.GetID());
					break;
				case SelectItemType.ITEM:
					Items.AddItemSlot(aSelectItem.GetID());
					break;
			}
			UpdateStatus();
			return;
		}

		// パーティーのスロットを外す
		string aPartySlotID = GetValueFromPrefix(iButton.name, PARTY_SLOT_PREFIX);
		if (aPartySlotID != null) {
			int aPartySlot;
			if (int.TryParse(aPartySlotID, out aPartySlot)) {
				// A slot button such as "Party_1" empties that slot by setting it to ID 0.
				Parties.SetPartySlot(aPartySlot, 0);
				UpdateStatus();
			}
			return;
		}

		// 必殺技のスロットを外す
		string aSpecialArtSlotID = GetValueFromPrefix(iButton.name, SPECIAL_ART_SLOT_PREFIX);
		if (aSpecialArtSlotID != null) {
			int aSpecialArtSlot;
			if (int.TryParse(aSpecialArtSlotID, out aSpecialArtSlot)) {
				SpecialArts.SetSpecialArtSlot(aSpecialArtSlot, 0);
				UpdateStatus();
			}
			return;
		}

		// アイテムのスロットを外す
		string aItemSlotID = GetValueFromPrefix(iButton.name, ITEM_SLOT_PREFIX);
		if (aItemSlotID != null) {
			int aItemSlot;
			if (int.TryParse(aItemSlotID, out aItemSlot)) {
				// The item branch is the last prefix test; any name without the "Item_" prefix
				// falls through to the base handler.
				Items.SetItemSlot(aItemSlot, 0);
				UpdateStatus();
			}
		}
		
		// その他
		else {
			base.OnButtonPressed(iButton);
		}
	}

	// ************************************************************

	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);

		// 再利用を考慮しボタンは発生前に全削除
		foreach (UI_SelectItem aSelectItemUI in mSelectItemUIs) {
			Destroy(aSelectItemUI.gameObject);
		}
		mSelectItemUIs.Clear();

		PartySelects.ClearItems();
		foreach (Party aParty in Parties.GetParties()) {
			if (!aParty.IsUnlocked()) {
				continue;
			}
			SelectItem aSelectItem = new SelectItem_Party(aParty);
			// Each entry is a copy of the SelectItemUI prefab and gets its SelectItem before it is
			// added to the list and set up.
			UI_SelectItem aSelectItemUI = (UI_SelectItem)Instantiate(SelectItemUI);
			aSelectItemUI.SetSelectItem(aSelectItem);
			PartySelects.AddItem(aSelectItemUI.GetComponent<UI_ScrollListItem>());

			aSelectItemUI.Setup();

			mSelectItemUIs.Add(aSelectItemUI);
		}
		
		SpecialArtsSelects.ClearItems();
		foreach (SpecialArt aSpecialArt in SpecialArts.GetSpecialArts()) {
			if (!aSpecialArt.IsUnlocked()) {
				continue;
			}
			SelectItem aSelectItem = new SelectItem_SpecialArt(aSpecialArt);
			UI_SelectItem aSelectItemUI = (UI_SelectItem)Instantiate(SelectItemUI);
			aSelectItemUI.SetSelectItem(aSelectItem);
			SpecialArtsSelects.AddItem(aSelectItemUI.GetComponent<UI_ScrollListItem>());

			aSelectItemUI.Setup();

			mSelectItemUIs.Add(aSelectItemUI);
		}
		
		ItemSelects.ClearItems();
		// Items are listed without an unlock check, unlike parties and special arts.
		foreach (Item aItem in Items.GetItems()) {
			SelectItem aSelectItem = new SelectItem_Item(aItem);
			UI_SelectItem aSelectItemUI = (UI_SelectItem)Instantiate(SelectItemUI);
			aSelectItemUI.SetSelectItem(aSelectItem);
			ItemSelects.AddItem(aSelectItemUI.GetComponent<UI_ScrollListItem>());

			aSelectItemUI.Setup();

			mSelectItemUIs.Add(aSelectItemUI);
		}

		// Resetting to FIRST lets NextStep open the PARTY step with its tweens.
		mStep = Step.FIRST;
		mIsStepping = false;
		NextStep();

		UpdateStatus();
	}

	protected override void Awake()
	{
		base.Awake ();
		// The list is created here because BringIn iterates it every time the menu is shown.
		mSelectItemUIs = new System.Collections.Generic.List<UI_SelectItem>();
		mStep = Step.FIRST;
		mIsStepping = false;
	
		// 編成文言のローカライズ
		UnitSelectLabel.Text = GameStrings.GetString("Briefing_UnitSelect");
		SkillSelectLabel.Text = GameStrings.GetString("Briefing_SkillSelect");
		ItemSelectLabel.Text = GameStrings.GetString("Briefing_ItemSelect");
	}

	private void Update()
	{
		if (mIsStepping) {
			// Clears the stepping lock once neither step tween is still running.
			if (!IsExecutingTween("OnStepIn") && 
				!IsExecutingTween("OnStepOut")) {
				mIsStepping = false;
			}
		}

		UI_Scroll aScroll = null;
		switch (mStep) {
			case Step.PARTY:
				aScroll = PartySelects.GetComponent<UI_Scroll>();
				break;
			case Step.SPECIAL_ARTS:
				aScroll = SpecialArtsSelects.GetComponent<UI_Scroll>();
				break;
			case Step.ITEM:
				aScroll = ItemSelects.GetComponent<UI_Scroll>();
				break;
		}
		// Both arrows hide when the step has no list or its minimum and maximum x scroll are
		// equal. Otherwise the left arrow shows while scroll x is below the minimum, and the right
		// arrow while scroll x exceeds the negated maximum.
		if (aScroll == null || aScroll.GetScrollMin().x == aScroll.GetScrollMax().x) {
			ArrowLeft.SetActiveRecursively(false);
			ArrowRight.SetActiveRecursively(false);
		}else{
			ArrowLeft.SetActiveRecursively(aScroll.GetScroll().x < aScroll.GetScrollMin().x);
			ArrowRight.SetActiveRecursively(aScroll.GetScroll().x > -aScroll.GetScrollMax().x);
		}

	}
	
	// ************************************************************
	
	private void PreviousStep()
	{
		// From PARTY the previous value is FIRST, which returns to the main menu.
		Step aNext = (Step)((int)mStep - 1);
		if (aNext == Step.FIRST) {
			SceneManager.RequestScene(Game.Scene.MAIN_MENU);
			
			return;
		}
		
		ChangeStep(aNext);
	}
	
	private void NextStep()
	{
		// From ITEM the next value is LAST, which requests the battle scene.
		Step aNext = (Step)((int)mStep + 1);
		if (aNext == Step.LAST) {
			SceneManager.RequestScene(Game.Scene.BATTLE);
			return;
		}
		
		ChangeStep(aNext);
	}
	
	private void ChangeStep(Step iStep)
	{
		if (iStep == mStep) {
			return;
		}
		
		// The outgoing tween runs with the old step name and the incoming tween with the new name,
		// so the order around the assignment matters.
		ExecuteTween("OnStepOut", mStep.ToString());
		mStep = iStep;
		ExecuteTween("OnStepIn", mStep.ToString());
		mIsStepping = true;
	}

	private void UpdateStatus()
	{
		// ステージ表記
		if (Game.IsSpecialMode()) {
			StageLabel.Hide(true);
			StageValue.Text = "SPECIAL STAGE";
		} else {
			StageLabel.Hide(false);
			StageLabel.Text = "STAGE";
			// The stage number is shown one-based, so index 0 reads 1.
			StageValue.Text = string.Format("{0}", Stages.GetCurrentIndex() + 1);
		}

		// ステータス計算
		float aRate = 1.0f;
		float aRateHP = 1.0f;
		float aRateSpeed = 1.0f;

		// Each rate starts at 1.0 and adds the Rate of every slotted item of its kind, so two
		// attack-up items of Rate 0.1 give 1.2.
		for (int i = 0; i < Items.SLOT_MAX; i++) {
			Item aItem = Items.GetItemSlot(i);
			if (aItem == null) {
				continue;
			}
			// Slots whose item is no longer owned are emptied here, before the icons are drawn.
			if (aItem.GetPossessCount() == 0) {
				Items.SetItemSlot(i, 0);
				continue;
			}
			switch (aItem.ID) {
			case Item.ID_ATTACK_UP:	// 攻撃
				aRate += aItem.Rate;
				break;
			case Item.ID_DEFENCE_UP:	// HP
				aRateHP += aItem.Rate;
				break;
			case Item.ID_SPEED_UP:	// 速力
				aRateSpeed += aItem.Rate;
				break;
			}
		}

		// リストアイコンと登録番号の整合
		foreach (UI_SelectItem aSelectItemUI in mSelectItemUIs) {
			aSelectItemUI.UpdateStatus();
		}

		// スロットアイコン更新
		for (int i = 0; i < PartySlots.Length; i++) {
			UI_PartySlot aUI = PartySlots[i];
			Party aParty = Parties.GetPartySlot(i);
			aUI.SetPartyID(aParty != null ? aParty.ID : 0);
		}
		for (int i = 0; i < SpecialArtSlots.Length; i++) {
			UI_SpecialArtSlot aUI = SpecialArtSlots[i];
			SpecialArt aSpecialArt = SpecialArts.GetSpecialArtSlot(i);
			aUI.SetSpecialArtID(aSpecialArt != null ? aSpecialArt.ID : 0);
		}
		// Item icons are read after the loop above, so slots it emptied are already cleared.
		for (int i = 0; i < ItemSlots.Length; i++) {
			UI_ItemSlot aUI = ItemSlots[i];
			Item aItem = Items.GetItemSlot(i);
			aUI.SetItemID(aItem != null ? aItem.ID : 0);
		}

		// The same localized format string is filled in with each rate.
		HP.Text = string.Format(GameStrings.GetString("Briefing_StatusRate"), aRateHP);
		Attack.Text = string.Format(GameStrings.GetString("Briefing_StatusRate"), aRate);
		Speed.Text = string.Format(GameStrings.GetString("Briefing_StatusRate"), aRateSpeed);

	}


	// ************************************************************

	
}
