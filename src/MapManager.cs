/*
 * Loads map scenes additively and keeps their root objects as children of this singleton's
 * transform, so a map can be hidden, shown again or replaced. Load reuses the children when the
 * requested ID matches the last completed change; otherwise it replaces them. Load and Release
 * both change activation one child per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapManager : EL_Singleton<MapManager>
{
	private static int sCurrentMapID = 0;

	private static Transform sTransform = null;

#region static members

	public static YieldInstruction	Load(int iMapID) 
	{
		return GetInstance().StartCoroutine(GetInstance().LoadProcess(iMapID));	
	}

	public static YieldInstruction	Release() 
	{
		return GetInstance().StartCoroutine(GetInstance().ReleaseProcess());	
	}

#endregion

#region overrides EL_Singleton

	protected override void Initialize() 
	{
		sTransform = this.transform;
		sCurrentMapID = 0;
	}

#endregion

#region

	private IEnumerator LoadProcess(int iMapID)
	{
		if (iMapID == sCurrentMapID) {
			foreach (Transform aTransform in sTransform) {
				aTransform.gameObject.SetActiveRecursively(true);
				yield return null;
			}
		} else {
			yield return ChangeMap(iMapID);
		}
	}

	private IEnumerator ReleaseProcess()
	{
		foreach (Transform aTransform in sTransform) {
			aTransform.gameObject.SetActiveRecursively(false);
			yield return null;
		}
	}

	public YieldInstruction ChangeMap(int iMapID)
	{
		return StartCoroutine(ChangeMapProcess(iMapID));
	}

	private IEnumerator ChangeMapProcess(int iMapID)
	{
		// Destroy takes effect later in the frame, so yielding lets childCount drop before the
		// loop checks it again.
		while (sTransform.childCount > 0) {
			Destroy(sTransform.GetChild(0).gameObject);
			yield return null;
		}

		// Every existing root is parented under a new temporary object, so that after the additive
		// load the only other roots belong to the new scene.
		Transform aSceneRoot = new GameObject().transform;
		foreach (Transform aTransform in FindObjectsOfType(typeof(Transform))) {
			if (aTransform.parent == null && aTransform != aSceneRoot) {
				aTransform.parent = aSceneRoot;
			}
		}
		yield return null;

		string aSceneName = string.Format("Map_{0:000}", iMapID);
		yield return Application.LoadLevelAdditiveAsync(aSceneName);
		
		// New roots move under this manager and the old roots return to the top level before the
		// temporary root is destroyed.
		foreach (Transform aTransform in FindObjectsOfType(typeof(Transform))) {
			if (aTransform.parent == null && aTransform != aSceneRoot) {
				aTransform.parent = sTransform;
			}
			else if (aTransform.parent == aSceneRoot) {
				aTransform.parent = null;
			}
		}
		Destroy(aSceneRoot.gameObject);
		yield return null;
		sCurrentMapID = iMapID;
	}

#endregion
}
