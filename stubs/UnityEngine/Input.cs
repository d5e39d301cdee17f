// Stand-in for the Unity engine: Input and KeyCode, fed by the player's commands.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		private struct MouseEvent { public float X, Y; public bool? Down; }

		private static readonly List<KeyCode> sQueuedKeys = new List<KeyCode>();
		private static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		private static readonly Queue<MouseEvent> sMouseEvents = new Queue<MouseEvent>();
		private static bool sMouseHeld, sMouseDown;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode iKey) { return sKeysDown.Contains(iKey); }
		public static bool GetMouseButton(int iButton) { return iButton == 0 && sMouseHeld; }
		public static bool GetMouseButtonDown(int iButton) { return iButton == 0 && sMouseDown; }

		public static void QueueKeyDown(KeyCode iKey) { sQueuedKeys.Add(iKey); }
		// iDown: true presses button 0, false releases it, null only moves the pointer.
		public static void QueueMouse(float iX, float iY, bool? iDown) { sMouseEvents.Enqueue(new MouseEvent { X = iX, Y = iY, Down = iDown }); }

		// Queued keys are down for this one frame; one queued mouse event is taken per frame.
		public static void BeginFrame()
		{
			sKeysDown.Clear();
			sKeysDown.UnionWith(sQueuedKeys);
			sQueuedKeys.Clear();
			sMouseDown = false;
			if (sMouseEvents.Count == 0) return;
			MouseEvent aEvent = sMouseEvents.Dequeue();
			mousePosition = new Vector3(aEvent.X, aEvent.Y, 0f);
			if (aEvent.Down == true && !sMouseHeld) sMouseHeld = sMouseDown = true;
			else if (aEvent.Down == false) sMouseHeld = false;
		}

		public static void Reset()
		{
			sQueuedKeys.Clear(); sKeysDown.Clear(); sMouseEvents.Clear();
			sMouseHeld = sMouseDown = false;
			mousePosition = Vector3.zero;
		}
	}
}
