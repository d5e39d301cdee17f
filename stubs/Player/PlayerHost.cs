// Stand-in for the engine's host: the player, which boots the game and runs typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the game from text instead of a scene and a screen. Main boots a world from the Boot
/// prefab. RunAll then reads one command per line from standard input until quit, or until the game
/// asks to quit. Results and caught errors go to standard output.
/// </summary>
public class PlayerHost
{
	private static readonly Assembly sGame = typeof(GameManager).Assembly, sStubs = typeof(Engine).Assembly;
	private static readonly CultureInfo sCulture = CultureInfo.InvariantCulture;

	private readonly TextWriter mOut;

	public PlayerHost(TextWriter iOut)
	{
		mOut = iOut;
		Engine.Log = aLine => mOut.WriteLine(aLine);
	}

	// A fresh world from the Boot prefab (in place of the first scene); no prefs path keeps the prefs in memory.
	public void Boot(string iPrefsPath, int iWidth = 0, int iHeight = 0)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		if (iPrefsPath != null) PlayerPrefs.Load(iPrefsPath);
		else PlayerPrefs.FilePath = null;
		if (iWidth > 0) Screen.SetResolution(iWidth, iHeight, true);
		Object.Instantiate(Resources.Load("Boot", typeof(GameObject)));
		if (iWidth > 0) return;
		Vector2 aBased = GUIManager.GetBasedResolution();
		Screen.SetResolution((int)aBased.x, (int)aBased.y, true);
	}

	public void RunAll(TextReader iIn)
	{
		string aLine;
		while ((aLine = iIn.ReadLine()) != null && Run(aLine)) { }
	}

	// One command; false once the game quits. A '#' at the start or after a blank starts a comment.
	public bool Run(string iLine)
	{
		string aLine = Regex.Replace(iLine, @"(^|\s)#.*$", "").Trim();
		if (aLine == "") return true;
		int aSpace = aLine.IndexOf(' ');
		string aCommand = aSpace < 0 ? aLine : aLine.Substring(0, aSpace);
		string aRest = aSpace < 0 ? "" : aLine.Substring(aSpace + 1).Trim();
		string[] aArgs = aRest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (aCommand) {
		// Seconds become frames at a fixed 30 a second, rounded: wait 0.5 runs 15 frames, and wait
		// 0.51 (15.3) also runs 15.
		case "wait": Engine.Frames((int)Math.Round(float.Parse(aRest, sCulture) * 30f)); break;
		case "frames": Engine.Frames(int.Parse(aRest, sCulture)); break;
		case "press": Press(aRest); break;
		case "key": Input.QueueKeyDown(Enum.Parse<KeyCode>(aRest, true)); break;
		case "mouse":
			Input.QueueMouse(float.Parse(aArgs[0], sCulture), float.Parse(aArgs[1], sCulture), aArgs.Length < 3 ? null : aArgs[2] == "down");
			break;
		case "gui": GUI.QueueClick(aRest); break;
		case "add":
			Engine.AddObject(aArgs[0], FindType(aArgs[1]), aArgs.Skip(2).Select(aArg => aArg.Split('=', 2))
				.Select(aPair => new KeyValuePair<string, string>(aPair[0], aPair[1])));
			break;
		case "spawn": Object.Instantiate(Resources.Load(aRest, typeof(GameObject))); break;
		case "screen": PrintScreen(); break;
		case "show": Show(aRest); break;
		case "call": Call(aArgs); break;
		case "pause": Engine.SendToAll("OnApplicationPause", true); break;
		case "resume": Engine.SendToAll("OnApplicationPause", false); break;
		case "quit": Application.Quit(); return false;
		default: mOut.WriteLine("unknown command " + aCommand); break;
		}
		return !Application.isQuitRequested;
	}

	private static Type FindType(string iName)
	{
		return sGame.GetType(iName) ?? sStubs.GetType(iName) ?? sStubs.GetType("UnityEngine." + iName);
	}

	// The booted, enabled menus' buttons, topmost menu first: by name, else by a shown text; "X#2" the second.
	private void Press(string iTarget)
	{
		int aHash = iTarget.LastIndexOf('#'), aNumber = 1;
		string aName = iTarget;
		if (aHash > 0 && int.TryParse(iTarget.Substring(aHash + 1), out aNumber)) aName = iTarget.Substring(0, aHash);
		else aNumber = 1;
		List<ELEZ_ButtonAction> aButtons = MenusTopFirst().Where(aMenu => aMenu.IsEnable())
			.SelectMany(aMenu => Parts(aMenu).OfType<ELEZ_ButtonAction>()).ToList();
		List<ELEZ_ButtonAction> aFound = aButtons.Where(aButton => aButton.name == aName).ToList();
		if (aFound.Count == 0)
			aFound = aButtons.Where(aButton => aButton.GetComponentsInChildren<SpriteText>().Any(aText => !aText.IsHidden() && aText.Text == aName)).ToList();
		if (aNumber < 1 || aNumber > aFound.Count) mOut.WriteLine("no button " + iTarget);
		else Invoke(() => aFound[aNumber - 1].Press());
	}

	// Game code called from here fails as a message does in the engine: the error is printed, the game goes on.
	private void Invoke(Action iAction)
	{
		try { iAction(); }
		catch (Exception e) { mOut.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e)); }
	}

	private static IEnumerable<ELEZ_Menu> MenusTopFirst()
	{
		return ELEZ_Menu.GetBootedMenus().AsEnumerable().Reverse().ToList();
	}

	// The active texts and buttons that belong to the menu (not to a menu inside it), in hierarchy order.
	private static List<Component> Parts(ELEZ_Menu iMenu)
	{
		List<Component> aParts = new List<Component>();
		Walk(iMenu.transform, iMenu, aParts);
		return aParts;
	}

	private static void Walk(Transform iTransform, ELEZ_Menu iMenu, List<Component> iParts)
	{
		ELEZ_Menu aMenu = iTransform.GetComponent<ELEZ_Menu>();
		if (!iTransform.gameObject.active || (aMenu != null && aMenu != iMenu)) return;
		iParts.AddRange(iTransform.GetComponents<Component>().Where(c => c is SpriteText || c is ELEZ_ButtonAction));
		foreach (Transform aChild in iTransform) Walk(aChild, iMenu, iParts);
	}

	private void PrintScreen()
	{
		foreach (ELEZ_Menu aMenu in MenusTopFirst()) {
			mOut.WriteLine(aMenu.name + (aMenu.IsEnable() ? " [enabled]" : " [disabled]"));
			foreach (Component aPart in Parts(aMenu)) {
				SpriteText aText = aPart as SpriteText;
				if (aText == null) mOut.WriteLine("  [" + aPart.name + "]");
				else if (!aText.IsHidden() && !string.IsNullOrEmpty(aText.Text)) mOut.WriteLine("  \"" + aText.Text + "\"");
			}
		}
	}

	private void Show(string iName)
	{
		GameObject aObject = Engine.Objects.LastOrDefault(o => o.name == iName);
		if (aObject == null) {
			mOut.WriteLine("no object " + iName);
			return;
		}
		Transform t = aObject.transform;
		mOut.WriteLine(string.Format("{0} {1} position {2} rotation {3} scale {4}", iName, aObject.active ? "[active]" : "[inactive]", t.position, t.eulerAngles, t.lossyScale));
		foreach (Component c in aObject.GetComponents<Component>().Where(c => !(c is Transform))) {
			mOut.WriteLine("  " + c.GetType().Name);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				mOut.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
		}
		mOut.WriteLine("RenderSettings " + string.Join(" ", typeof(RenderSettings).GetFields().Select(f => f.Name + "=" + Format(f.GetValue(null)))));
	}

	private static string Format(object iValue)
	{
		if (iValue == null || (iValue is Object o && o == null)) return "null";
		if (iValue is Object aObject) return aObject.name;
		if (iValue is IEnumerable aList && !(iValue is string)) return "[" + string.Join(", ", aList.Cast<object>().Select(Format)) + "]";
		return Convert.ToString(iValue, sCulture);
	}

	// A public static method of the game, its arguments parsed to the parameters' types.
	private void Call(string[] iArgs)
	{
		int aDot = iArgs[0].LastIndexOf('.');
		Type aType = aDot < 0 ? null : sGame.GetType(iArgs[0].Substring(0, aDot));
		string aName = iArgs[0].Substring(aDot + 1);
		MethodInfo aMethod = aType?.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
			.FirstOrDefault(m => m.Name == aName && m.GetParameters().Length == iArgs.Length - 1);
		if (aMethod == null) {
			mOut.WriteLine("no method " + iArgs[0]);
			return;
		}
		Invoke(() => {
			object[] aValues = aMethod.GetParameters().Select((p, i) => Parse(iArgs[i + 1], p.ParameterType)).ToArray();
			object aResult = aMethod.Invoke(null, aValues);
			if (aMethod.ReturnType != typeof(void)) mOut.WriteLine(Format(aResult));
		});
	}

	private static object Parse(string iText, Type iType)
	{
		if (iText == "null") return null;
		if (iType.IsEnum) return Enum.Parse(iType, iText, true);
		return iType == typeof(string) ? iText : Convert.ChangeType(iText, iType, sCulture);
	}

	public static void Main(string[] iArgs)
	{
		string aPrefs = "playerprefs.xml";
		int aWidth = 0, aHeight = 0;
		// Arguments come in pairs, so a lone last argument is ignored. For example, --screen
		// 800x480 gives 800 by 480. Without --screen, Boot sets the game's based resolution after
		// the prefab is created. Prefs default to playerprefs.xml in the working directory.
		for (int i = 0; i + 1 < iArgs.Length; i += 2) {
			if (iArgs[i] == "--prefs") aPrefs = iArgs[i + 1];
			if (iArgs[i] != "--screen") continue;
			string[] aSize = iArgs[i + 1].Split('x');
			aWidth = int.Parse(aSize[0]);
			aHeight = int.Parse(aSize[1]);
		}
		PlayerHost aHost = new PlayerHost(Console.Out);
		aHost.Boot(Path.GetFullPath(aPrefs), aWidth, aHeight);
		aHost.RunAll(Console.In);
	}
}
