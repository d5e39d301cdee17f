using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the briefing scene: its menu is loaded and booted in Prepare, takes input from Begin, and ends in Finish.
/// </summary>
public class BriefingManager : MonoBehaviour {
	private const string OBJECT_NAME = "BriefingManager";
	private const string MENU_NAME = "Menu_Briefing";

	private static BriefingManager sInstance = null;

	private Menu_Briefing mBriefingMenu;

	// 生成
	public static void Initialize() {
		sInstance = new GameObject().AddComponent<BriefingManager>();
		sInstance.name = OBJECT_NAME;
	}

	// 解放
	public static void Terminate() {
		Destroy( sInstance.gameObject );
		sInstance = null;
	}

	public static BriefingManager GetInstance() {
		return sInstance;
	}

	public YieldInstruction Prepare() {
		return StartCoroutine( PrepareProcess() );
	}

	public YieldInstruction Finish() {
		return StartCoroutine( TerminateProcess() );
	}

	// The menu takes input once the scene has faded in.
	public void Begin() {
		mBriefingMenu.SetEnable( true );
	}

	private IEnumerator PrepareProcess() {
		mBriefingMenu = GUIManager.PreLoadMenu<Menu_Briefing>( MENU_NAME );
		yield return null;
		GUIManager.BootMenu( gameObject, MENU_NAME );
		mBriefingMenu.SetEnable( false );
		yield return null;
	}

	private IEnumerator TerminateProcess() {
		mBriefingMenu.Terminate();
		mBriefingMenu = null;
		yield return null;
	}
}
