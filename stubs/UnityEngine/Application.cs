// Stand-in for the Unity engine: Application, AsyncOperation, YieldInstruction, Coroutine, SendMessageOptions.
using System.Collections;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal object mWait;
		internal Coroutine mWaiter;
		internal bool mDone;
		internal int mStep;
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal int mDoneFrame;
		public bool isDone { get { return Time.frameCount >= mDoneFrame; } }
	}

	public static class Application
	{
		public static bool isQuitRequested;

		// Engine scenes are not written: every level is empty, loaded on the next frame.
		public static AsyncOperation LoadLevelAdditiveAsync(string iName) { return new AsyncOperation { mDoneFrame = Time.frameCount + 1 }; }

		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit", null);
			isQuitRequested = true;
		}
	}
}
