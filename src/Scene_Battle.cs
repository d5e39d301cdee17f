/*
 * Battle scene: loads the map, prepares BattleManager and waits for the BGM to stop before the
 * scene starts; on exit it finishes the battle, releases the map and, unless ads are released,
 * shows a full-screen ad before any scene other than another battle.
 */
using UnityEngine;
using System.Collections;

public class Scene_Battle : Scene
{
	public Scene_Battle()
	{
	}

	protected override IEnumerator SceneInitialize()
	{
		if (GameDebug.IsBattleDebug())
		{
			yield return MapManager.Load(GameDebug.GetMapID());
		}
		else
		{
			// The map ID is the stage's DayOrNight value plus one.
			yield return MapManager.Load((int)Stages.GetCurrentStage().DayOrNight + 1);
		}
		BattleManager.Initialize();
		yield return BattleManager.GetInstance().Prepare();

		while (SoundManager.IsPlayingBGM())			yield return null;
	}
	protected override IEnumerator SceneTerminate()
	{
		if (BattleManager.GetInstance() != null)
		{
			yield return BattleManager.GetInstance().Finish();
			BattleManager.Terminate();
		}
		yield return MapManager.Release();

		if ((SceneManager.GetRequestScene() != Game.Scene.BATTLE) && !Game.IsReleaseAd())
		{
			Native.ShowFullScreenAds();
			while (Native.IsFullScreenAds())	yield return null;
		}
	}
	public override int Interrupt(int iParameter)
	{
		if (iParameter == INTERRUPT_FADE_IN_START)
		{
			SoundManager.Play(BGM.BATTLE);
			BattleManager.GetInstance().Begin();
		}
		else if (iParameter == INTERRUPT_FADE_OUT_FINISH)
		{
			if (SceneManager.GetRequestScene() == Game.Scene.BATTLE)	SoundManager.Stop(1.0f);
		}
		return base.Interrupt(iParameter);
	}
}
