/*
 * Runs scene changes as a fixed sequence of fades, loading screen and state-machine switches, with
 * all of its state held in statics. RequestScene starts a fade whose completion calls
 * OnSceneFadeOut, which shows the loading UI and sends the loading-start interrupt; the current
 * Scene then tears down and calls SceneTerminate, which switches state. The new Scene initializes
 * and calls SceneStart, which hides the loading UI behind another fade and ends in OnSceneFadeIn,
 * clearing the change flag. Each scene gets its own child transform as the root for its objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/**************************************************************/
/*
 * シーンマネージャクラス
 */
/**************************************************************/
public class SceneManager : EL_Singleton<SceneManager>
{
	/// <summary>
	/// Set in Initialize and passed to EL_ScreenFade.Fade as the receiver of the fade completion
	/// callbacks.
	/// </summary>
	private static GameObject								sGameObject		= null;//多重取得防止用
	private static Transform								sTransform;
	private static Dictionary<Game.Scene, Transform>		sSceneTransforms;
	private static EL_FSM<Game.Scene, SceneManager>			sFSM;

	private static Game.Scene								sRequestScene;
	private static bool										sIsChangeScene;



	// シーン要求
	public static Game.Scene						GetRequestScene()						{ return sRequestScene; }
	// 現在のシーン
	public static Game.Scene						GetCurrentScene()						{ return sFSM.GetCurrentState(); }
	// シーン遷移中か
	public static bool								IsChangeScene()							{ return sIsChangeScene; }
	// シーンの変更（変更要求したらtrue）
	public static bool								RequestScene(Game.Scene iScene, bool iIsReload = false)
	{
		// Example: while a change is running every request is refused; after a change to BATTLE,
		// RequestScene(BATTLE) is refused but RequestScene(BATTLE, true) starts a reload.
		if (IsChangeScene())				return false;
		if (!iIsReload && (GetRequestScene() == iScene))	return false;
		sRequestScene = iScene;
		sIsChangeScene = true;
		//画面を暗転させる(ロード開始)
		EL_ScreenFade.Fade(false, sGameObject, "OnSceneFadeOut");
		sFSM.Interrupt(Scene.INTERRUPT_FADE_OUT_START);
		return true;
	}

	// 現在のシーンルート取得
	public static Transform							GetSceneRoot()							{ return sSceneTransforms[GetCurrentScene()]; }
	// 現在のシーン上にあるオブジェクトにメッセージ送信
	public static void								Broadcast(string iMessage, object iParameter)
	{
		GameObject aGameObject = GetSceneRoot().gameObject;
		aGameObject.BroadcastMessage(iMessage, iParameter, SendMessageOptions.DontRequireReceiver);
	}

	// 指定した素材のインスタンスを生成
	public static T_TYPE							Instantiate<T_TYPE>(T_TYPE iResource) where T_TYPE : Component
	{
		return Instantiate<T_TYPE>(iResource, true);
	}
	// 指定した素材のインスタンスを生成、位置、回転を指定
	public static T_TYPE							Instantiate<T_TYPE>(T_TYPE iResource, Vector3 iPosition, Quaternion iRotation) where T_TYPE : Component
	{
		return Instantiate<T_TYPE>(iResource, iPosition, iRotation, true);
	}
	// 指定した素材のインスタンスを生成、シーンに帰属させるかどうか指定
	public static T_TYPE							Instantiate<T_TYPE>(T_TYPE iResource, bool iInScene) where T_TYPE : Component
	{
		return Instantiate<T_TYPE>(iResource, Vector3.zero, Quaternion.identity, iInScene);
	}
	// 指定した素材のインスタンスを生成、シーンに帰属させるかどうか、位置、回転を指定
	public static T_TYPE							Instantiate<T_TYPE>(T_TYPE iResource, Vector3 iPosition, Quaternion iRotation, bool iInScene) where T_TYPE : Component
	{
		T_TYPE aInstance = (T_TYPE)UnityEngine.Object.Instantiate(iResource);
		if (aInstance != null)
		{
			Transform aInstanceTransform = aInstance.GetComponent<Transform>();
			if (aInstanceTransform != null)
			{
				// Objects placed in the scene go under the current scene's root, so DestroyScene
				// removes them when that scene exits; with iInScene false they are left alone.
				if (iInScene)	aInstanceTransform.parent = sSceneTransforms[GetCurrentScene()];
				aInstanceTransform.localPosition = iPosition;
				aInstanceTransform.localRotation = iRotation;
			}
		}
		return aInstance;
	}


	// コルーチン SceneTerminate() の終了後に実行　このメソッドはサブステートから呼ぶ事はほとんどない
	public				void					SceneTerminate()
	{
		// Reached once the scene's objects are destroyed; switches to the scene stored by
		// RequestScene.
		sFSM.ChangeState(GetRequestScene(), true);
	}
	// シーン開始処理。コルーチン SceneInitialize() の終了後に実行される
	public				void					SceneStart()
	{
		FinishLoading();
	}

	// 現在のシーンが保有しているオブジェクトの寿命を管理しているコルーチン
	public				IEnumerator				DestroyScene(Game.Scene iScene)
	{
		Transform aTransform = sSceneTransforms[iScene];
		// Destroy takes effect at the end of the frame, so childCount drops only after the yield;
		// without the yield this loop would never end.
		while (aTransform.childCount > 0)
		{
			UnityEngine.Object.Destroy(aTransform.GetChild(0).gameObject);		//インスタンスの破棄
			yield return null;
			//１フレームずつ
		}
	}



	// フェードアウト完了通知	- 暗転が終わっているので、
	private void OnSceneFadeOut()
	{
		//画面を暗転させる(ロード開始)
		sFSM.Interrupt(Scene.INTERRUPT_FADE_OUT_FINISH);
		StartLoading();
	}
	// フェードイン完了通知	-
	private void OnSceneFadeIn()
	{
		sFSM.Interrupt(Scene.INTERRUPT_FADE_IN_FINISH);
		sIsChangeScene = false;
	}

	// ロード画面開始
	private void StartLoading()
	{
		StartCoroutine(StartLoadingProcess());
	}
	// ロード画面開始（コルーチン）
	private IEnumerator StartLoadingProcess()
	{
		while (EL_ScreenFade.IsFading())	yield return null;		//フェード終了まで待つ
		GUIManager.StartLoadingUI();
		EL_ScreenFade.Fade(true);
		while (EL_ScreenFade.IsFading())	yield return null;		//フェード終了まで待つ

		if (sFSM.Interrupt(Scene.INTERRUPT_LOADING_START) == 0)	sFSM.ChangeState(GetRequestScene());	//シーン フェードアウト後に呼ばれる
	}
	// ロード画面終了
	private void FinishLoading()
	{
		sFSM.Interrupt(Scene.INTERRUPT_LOADING_FINISH);
		StartCoroutine(FinishLoadingProcess());
	}
	// ロード画面終了（コルーチン）
	private IEnumerator FinishLoadingProcess()
	{
		//シーンが始まるので、フェードインする
		while (EL_ScreenFade.IsFading())	yield return null;		//フェード終了まで待つ
		EL_ScreenFade.Fade(false);												//フェードインをカットして、ロードに持っていく
		while (EL_ScreenFade.IsFading())	yield return null;		//フェード終了まで待つ と GUIManager.FinishLoadingUI() の処理順を入れ替えると最適化される
		//ロード完了
		GUIManager.FinishLoadingUI();		//GUIを先に消すと、一瞬テキストのデフォルト状態が見えてしまうため、フェードアウト待ってから実行するように
		EL_ScreenFade.Fade(true, sGameObject, "OnSceneFadeIn");//暗転させてから
		sFSM.Interrupt(Scene.INTERRUPT_FADE_IN_START);			//本格的に
	}



	// 初期化 - FSM初期化でステートに最初のシーンの初回状態が入ってる
	// 起動直後に TITLE へ
	protected override void Initialize()
	{
		// The statics are filled here, so every static accessor needs this Initialize to have run
		// first.
		sGameObject = gameObject;
		sTransform = transform;
		sSceneTransforms = new Dictionary<Game.Scene, Transform>();
		sFSM = new EL_FSM<Game.Scene, SceneManager>();

		sRequestScene = Game.Scene.TITLE;
		sIsChangeScene = false;

		//シーン用のトランスフォーム生成
		foreach (Game.Scene aScene in Enum.GetValues(typeof(Game.Scene)))
		{
			// One empty child per Game.Scene value, named after it, serves as that scene's root
			// for GetSceneRoot, Instantiate and DestroyScene.
			Transform aTransform = (new GameObject()).transform;	//生成
			aTransform.name = aScene.ToString();					//名前
			aTransform.parent = sTransform;							//親設定
			aTransform.localPosition = Vector3.zero;				//ローカル座標初期化
			aTransform.localRotation = Quaternion.identity;			//ローカル回転初期化
			aTransform.localScale = Vector3.one;					//ローカルスケール初期化
			sSceneTransforms.Add(aScene, aTransform);				//辞書に登録
		}

		// Four scenes get states here, while the transforms above cover every enum value.
		sFSM.Initialize(this);
		sFSM.AddState(Game.Scene.TITLE,			new Scene_Title());
		sFSM.AddState(Game.Scene.MAIN_MENU,		new Scene_MainMenu());
		sFSM.AddState(Game.Scene.BRIEFING,		new Scene_Briefing());
		sFSM.AddState(Game.Scene.BATTLE,		new Scene_Battle());
	}

	// 毎フレーム更新
	private void Update()
	{
		sFSM.Update();
	}
}
