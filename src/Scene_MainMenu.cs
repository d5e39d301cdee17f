/*
 * Main menu scene: preloads and opens the main menu, plays title music and sets the hide-ad flag
 * while the scene is shown, then closes the main and option menus one frame apart and saves.
 */
using UnityEngine;
using System.Collections;

public class Scene_MainMenu : Scene
{
	private const string MENU_NAME					= "Menu_Main";
	private const string MENU_OPTION_NAME			= "Menu_Option";

	public Scene_MainMenu()
	{
	}

	protected override IEnumerator SceneInitialize()
	{
		GUIManager.PreLoadMenu<ELEZ_Menu>(MENU_NAME);		//ゲームビュー用のメニューなので、先に用意しておかないとウザい
		yield return null;
		GUIManager.BootMenu(null, MENU_NAME);				//メニュー開始
		yield return null;
	}
	protected override IEnumerator SceneTerminate()
	{
		// Either menu may be absent; a null lookup is skipped.
		ELEZ_Menu aMenu = GUIManager.GetMenu<ELEZ_Menu>(MENU_NAME);
		if (aMenu != null)
		{
			aMenu.Terminate();
		}
		yield return null;
		aMenu = GUIManager.GetMenu<ELEZ_Menu>(MENU_OPTION_NAME);
		if (aMenu != null)
		{
			aMenu.Terminate();
		}
		yield return null;

		GameData.Save(false);
	}
	public override int Interrupt(int iParameter)
	{
		if (iParameter == INTERRUPT_FADE_IN_START)
		{
			SoundManager.Play(BGM.TITLE);
			Game.SetHideAd(true);
		}
		else if (iParameter == INTERRUPT_FADE_OUT_FINISH)
		{
			// The flag is set at fade-in start and cleared only once the screen has faded out for
			// leaving.
			Game.SetHideAd(false);
		}
		return base.Interrupt(iParameter);
	}
}
