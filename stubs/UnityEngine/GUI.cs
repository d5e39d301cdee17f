// Stand-in for the Unity engine: GUI (immediate-mode buttons clicked by the player's `gui` command).
using System;

namespace UnityEngine
{
	public static class GUI
	{
		private static string sClick;

		// The click answers in the next OnGUI pass.
		public static void QueueClick(string iLabel) { sClick = iLabel; }
		public static void EndFrame() { sClick = null; }
		public static void Reset() { sClick = null; }

		public static bool Button(Rect iPosition, string iText)
		{
			if (sClick == null || sClick != iText) return false;
			sClick = null;
			return true;
		}

		public static int SelectionGrid(Rect iPosition, int iSelected, string[] iTexts, int iXCount)
		{
			int aIndex = sClick == null ? -1 : Array.IndexOf(iTexts, sClick);
			if (aIndex < 0) return iSelected;
			sClick = null;
			return aIndex;
		}
	}
}
