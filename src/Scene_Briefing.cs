/*
 * Briefing scene: loads the same map that battle uses, prepares BriefingManager, starts briefing
 * music with the fade-in and saves game data after teardown.
 */
using UnityEngine;
using System.Collections;

public class Scene_Briefing : Scene
{
	public Scene_Briefing()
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
			yield return MapManager.Load((int)Stages.GetCurrentStage().DayOrNight + 1);
		}
		BriefingManager.Initialize();
		yield return BriefingManager.GetInstance().Prepare();
	}
	protected override IEnumerator SceneTerminate()
	{
		if (BriefingManager.GetInstance() != null)
		{
			yield return BriefingManager.GetInstance().Finish();
			BriefingManager.Terminate();
		}
		yield return MapManager.Release();
		GameData.Save(false);
	}
	public override int Interrupt(int iParameter)
	{
		if (iParameter == INTERRUPT_FADE_IN_START)
		{
			SoundManager.Play(BGM.BRIEFING);
			BriefingManager.GetInstance().Begin();
		}
		else if (iParameter == INTERRUPT_FADE_OUT_FINISH)
		{
			// Sound is stopped at fade-out only when the next scene is BATTLE; for other scenes it
			// keeps playing.
			if (SceneManager.GetRequestScene() == Game.Scene.BATTLE)	SoundManager.Stop(1.0f);
		}
		return base.Interrupt(iParameter);
	}
}
