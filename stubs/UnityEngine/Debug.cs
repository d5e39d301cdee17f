// Stand-in for the Unity engine: Debug (prints through Engine.Log).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object iMessage) { Engine.Log(Text(iMessage)); }
		public static void LogError(object iMessage) { Engine.Log("Error: " + Text(iMessage)); }

		private static string Text(object iMessage) { return iMessage == null ? "Null" : iMessage.ToString(); }
	}
}
