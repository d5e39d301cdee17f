/*
 * Title scene: it preloads the title menu, waits a frame, boots it and waits again; on exit it
 * terminates the menu if one is found, and it starts the title BGM when the fade-in begins.
 */
using UnityEngine;
using System.Collections;

public class Scene_Title : Scene
{
	private const string MENU_NAME					= "Menu_Title";

	public Scene_Title()
	{
	}

	protected override IEnumerator SceneInitialize()
	{
		GUIManager.PreLoadMenu<ELEZ_Menu>(MENU_NAME);
		yield return null;
		GUIManager.BootMenu(null, MENU_NAME);				//メニュー開始
		yield return null;
	}
	protected override IEnumerator SceneTerminate()
	{
		ELEZ_Menu aMenu = GUIManager.GetMenu<ELEZ_Menu>(MENU_NAME);
		if (aMenu != null)
		{
			aMenu.Terminate();
		}
		yield return null;
	}
	public override int Interrupt(int iParameter)
	{
		if (iParameter == INTERRUPT_FADE_IN_START)
		{
			SoundManager.Play(BGM.TITLE);
		}
		return base.Interrupt(iParameter);
	}
}
