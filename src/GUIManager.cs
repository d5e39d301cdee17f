/*
 * Loads each menu by name from Menus/ once, parents it under this manager, keeps it inactive and
 * caches it in sMenus, so later boots reuse the same object. Dialogs are cached menus too: they
 * are given a message and a yes/no choice, then booted with a resume object that later gets
 * OnDialogFinish. UI from UI/ is created fresh on each call and placed under the scene root. Every
 * new object gets the resolution ratio broadcast before use, and the loading screen is a single
 * instance kept on this manager.
 */
using UnityEngine;
using System.Collections.Generic;

/**************************************************************/
/*
 * GUIマネージャ：メニューは名前で Menus/ から一度だけ読み込み、UIは UI/ から生成
 */
/**************************************************************/
public class GUIManager : EL_Singleton<GUIManager>
{
	private const string MENU_PATH				= "Menus/";
	private const string UI_PATH				= "UI/";
	private const string DIALOG_COMMON_NAME		= "Dialog_Common";
	private const string DIALOG_PURCHASE_NAME	= "Dialog_Purchase";
	private const string DIALOG_QUIT_NAME		= "Dialog_Quit";
	private const string LOADING_UI_NAME		= "UI_Loading";

	public Vector2								BasedResolution = new Vector2(960f, 640f);	// UIの基準解像度

	private static Dictionary<string, GameObject>	sMenus;
	private Transform							mLoadingUI;

	public static Vector2						GetBasedResolution()			{ return GetInstance().BasedResolution; }

	// メニュー読み込み（読み込み済みならそれを返す）
	public static T_TYPE						PreLoadMenu<T_TYPE>(string iName) where T_TYPE : Component
	{
		GameObject aMenu;
		// A cached entry whose object Unity has destroyed compares equal to null, so that menu is
		// loaded again and the entry is replaced.
		if (!sMenus.TryGetValue(iName, out aMenu) || (aMenu == null))
		{
			aMenu = (GameObject)Object.Instantiate(Resources.Load(MENU_PATH + iName, typeof(GameObject)));
			aMenu.name = iName;
			aMenu.transform.parent = GetInstance().transform;
			AdjustResolution(aMenu);
			aMenu.SetActiveRecursively(false);		//起動するまで非アクティブ
			// Indexer assignment, so a stale entry under the same name is overwritten rather than
			// rejected as a duplicate.
			sMenus[iName] = aMenu;
		}
		return aMenu.GetComponent<T_TYPE>();
	}
	// 読み込み済みのメニュー（なければnull）
	public static T_TYPE						GetMenu<T_TYPE>(string iName) where T_TYPE : Component
	{
		GameObject aMenu;
		// Never loads; a menu that was never preloaded or has been destroyed gives null.
		return (sMenus.TryGetValue(iName, out aMenu) && (aMenu != null)) ? aMenu.GetComponent<T_TYPE>() : null;
	}
	// メニュー起動
	public static ELEZ_Menu						BootMenu(GameObject iResumeObject, string iName)
	{
		ELEZ_Menu aMenu = PreLoadMenu<ELEZ_Menu>(iName);
		aMenu.Boot(iResumeObject);
		return aMenu;
	}
	// 親メニューの子として起動
	public static ELEZ_Menu						BootChildMenu(ELEZ_Menu iParent, string iName)
	{
		ELEZ_Menu aMenu = PreLoadMenu<ELEZ_Menu>(iName);
		aMenu.BootChild(iParent);
		return aMenu;
	}
	// 読み込んだメニューを全て破棄
	public static void							DestroyMenus()
	{
		foreach (GameObject aMenu in sMenus.Values)
		{
			if (aMenu != null)	Object.Destroy(aMenu);
		}
		// Cleared after the loop, so the next PreLoadMenu of any name loads a new copy.
		sMenus.Clear();
	}
	// 起動中のメニュー全てに更新を通知
	public static void							UpdateStatusAll()
	{
		// The booted list is copied first, so a menu that boots or closes while handling
		// UpdateStatus does not change the collection being walked.
		foreach (ELEZ_Menu aMenu in ELEZ_Menu.GetBootedMenus().ToArray())
		{
			aMenu.SendMessage("UpdateStatus", SendMessageOptions.DontRequireReceiver);
		}
	}

	// UI生成（現在のシーンに帰属）
	public static Transform						CreateUI(string iPath)
	{
		Transform aUI = (Transform)Object.Instantiate(Resources.Load(UI_PATH + iPath, typeof(Transform)));
		aUI.parent = SceneManager.GetSceneRoot();
		AdjustResolution(aUI.gameObject);
		return aUI;
	}

	public static void							BootCommonDialogOK(GameObject iResumeObject, string iMessage)
	{
		BootDialog(iResumeObject, DIALOG_COMMON_NAME, iMessage, false);
	}
	public static void							BootCommonDialogYesNo(GameObject iResumeObject, string iMessage)
	{
		BootDialog(iResumeObject, DIALOG_COMMON_NAME, iMessage, true);
	}
	public static void							BootPurchaseDialog(GameObject iResumeObject, string iMessage)
	{
		BootDialog(iResumeObject, DIALOG_PURCHASE_NAME, iMessage, false);
	}
	public static bool							IsBootPurchaseDialog()
	{
		ELEZ_Menu aMenu = GetMenu<ELEZ_Menu>(DIALOG_PURCHASE_NAME);
		return (aMenu != null) && aMenu.IsBoot();
	}
	// 終了確認　はいで終了（結果は OnDialogFinish で受ける）
	public static void							BootQuitDialog()
	{
		ELEZ_Menu aMenu = GetMenu<ELEZ_Menu>(DIALOG_QUIT_NAME);
		// An open quit dialog is left as it is instead of being booted a second time.
		if ((aMenu != null) && aMenu.IsBoot())	return;
		// The resume object is this manager, so the answer arrives at its own OnDialogFinish.
		BootDialog(GetInstance().gameObject, DIALOG_QUIT_NAME, GameStrings.GetString("Common_QuitQuestion"), true);
	}

	// ロード画面
	public static void							StartLoadingUI()
	{
		GUIManager aThis = GetInstance();
		// A second call while the loading screen exists does nothing; FinishLoadingUI likewise
		// ignores a call when none is shown.
		if (aThis.mLoadingUI != null)	return;
		aThis.mLoadingUI = (Transform)Object.Instantiate(Resources.Load(UI_PATH + LOADING_UI_NAME, typeof(Transform)));
		aThis.mLoadingUI.parent = aThis.transform;
		AdjustResolution(aThis.mLoadingUI.gameObject);
	}
	public static void							FinishLoadingUI()
	{
		GUIManager aThis = GetInstance();
		if (aThis.mLoadingUI == null)	return;
		Object.Destroy(aThis.mLoadingUI.gameObject);
		aThis.mLoadingUI = null;
	}

	private static void							BootDialog(GameObject iResumeObject, string iName, string iMessage, bool iIsYesNo)
	{
		ELEZ_Dialog aDialog = PreLoadMenu<ELEZ_Dialog>(iName);
		aDialog.Setup(iMessage, iIsYesNo);
		aDialog.Boot(iResumeObject);
	}
	// 基準の高さに揃えた画面幅と基準幅の比（縦横比の比）を通知（ResolutionAdjustment が受ける）
	private static void							AdjustResolution(GameObject iObject)
	{
		Vector2 aBased = GetBasedResolution();
		// For a 1136x640 screen and the 960x640 base: 1136 * 640 / 640 / 960 ≈ 1.183, so values
		// above 1 mean a wider screen than the base.
		iObject.BroadcastMessage("OnResolutionAdjustment", Screen.width * aBased.y / Screen.height / aBased.x, SendMessageOptions.DontRequireReceiver);
	}

	private void								OnDialogFinish(ELEZ_Dialog iDialog)
	{
		// Only dialogs booted with this manager as resume object reach here, and only the quit
		// dialog with result 1 ends the application.
		if ((iDialog.name == DIALOG_QUIT_NAME) && (iDialog.GetResult() == 1))	Application.Quit();
	}

	protected override void						Initialize()
	{
		// sMenus is static but created here, so PreLoadMenu and GetMenu need the singleton
		// initialized first.
		sMenus = new Dictionary<string, GameObject>();
		mLoadingUI = null;
	}
}
