/*
 * Base state for each scene in the SceneManager state machine. Enter runs SceneInitialize as a
 * coroutine and then reports SceneStart; on the loading-start interrupt, ExitProcess runs
 * SceneTerminate, destroys the scene's objects and asks the manager to switch to the requested
 * scene. Subclasses override the two coroutines and Interrupt, and call the base Interrupt to keep
 * the loading hook.
 */
using UnityEngine;
using System.Collections;

/**************************************************************/
/*
 * シーンクラス
 */
/**************************************************************/
public class Scene : EL_FSMState<Game.Scene, SceneManager>
{
	public const int INTERRUPT_FADE_OUT_START		= 1;
	public const int INTERRUPT_FADE_OUT_FINISH		= 2;
	public const int INTERRUPT_LOADING_START		= 3;
	public const int INTERRUPT_LOADING_FINISH		= 4;
	public const int INTERRUPT_FADE_IN_START		= 5;
	public const int INTERRUPT_FADE_IN_FINISH		= 6;



	// シーンの初期化に実行する処理群　このメソッドはオーバライド可能
	protected virtual	IEnumerator					SceneInitialize()
	{
		yield return null;
	}
	// シーンの終了処理　このメソッドはオーバライド可能
	protected virtual	IEnumerator					SceneTerminate()
	{
		yield return null;
	}

	// このステートの入力処理。コルーチン SceneInitialize() を経由して、 SceneManager.SceneStart() を呼び出す
	public sealed override void			Enter()
	{
		GetThis().StartCoroutine(EnterProcess());
	}
	public sealed override void			Exit()
	{
	}
	public				IEnumerator			EnterProcess()
	{
		yield return GetThis().StartCoroutine(SceneInitialize());
		GetThis().SceneStart();
	}
	private				IEnumerator			ExitProcess()
	{
		yield return GetThis().StartCoroutine(SceneTerminate());
		yield return GetThis().StartCoroutine(GetThis().DestroyScene(GetID()));
		GetThis().SceneTerminate();
	}

	public override		int					Interrupt(int iParameter)
	{
		//ロード開始
		if (iParameter == INTERRUPT_LOADING_START)	GetThis().StartCoroutine(ExitProcess());

		// The base returns INTERRUPT_FADE_OUT_START for every parameter.
		return INTERRUPT_FADE_OUT_START;
	}
}
