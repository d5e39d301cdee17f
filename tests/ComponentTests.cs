/*
 * Drives whole-game runs through Play and checks single components: the camera's drag modes, the
 * stacking of render settings, help lookups, resolution scaling, self-removing UI animations, map
 * switching with the debug battle toggles, and the debug menu. Each test boots its own Play. The
 * Dispose method turns the GameDebug flags back off so no test inherits them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : System.IDisposable
{
	/// <summary>
	/// Calls every public GameDebug method whose name starts with 'S' with false. This switches off
	/// the toggles that tests set through commands such as "call GameDebug.SetStopWave".
	/// </summary>
	public void Dispose() { foreach (var aMethod in typeof(GameDebug).GetMethods()) if (aMethod.Name[0] == 'S') aMethod.Invoke(null, [false]); }
	/// <summary>
	/// Returns null when no EnemyController exists, so the battle tests can assert that the field
	/// is empty.
	/// </summary>
	static object FindEnemy() => Object.FindObjectsOfType(typeof(EnemyController)).FirstOrDefault();

	[Fact]
	public void Camera()
	{
		var aPlay = new Play();
		// Each drag picks a mode through iCommand, presses at 0,0, moves, releases one frame later
		// and then prints the camera. The modes carry over from one drag to the next.
		string DragCamera(string iCommand, string iMouseMove) => aPlay.Do(iCommand, "frames 1", "mouse 0 0 down", "frames 1", iMouseMove, "frames 1", "mouse 0 0 up", "show Camera");
		aPlay.Do("add Camera EasyViewerCamera position=0,0,-10");
		// In the default mode a drag of (10, 20) is expected to move the camera to x 5, y 10, with
		// z still -10.
		Assert.Contains("(5.0, 10.0, -10.0)", DragCamera("", "mouse 10 20"));
		// After a 30-unit horizontal drag in rotation mode the camera sits at z -8.7, which is -10
		// · cos 30°, and has turned 30° about y.
		Assert.Contains("(0.0, 10.0, -8.7) rotation (0.0, 30", DragCamera("gui ROTATION", "mouse 30 0"));
		Assert.Contains("(5.0, 10.0, 0.0)", DragCamera("gui ZOOM", "mouse 0 100"));
		// Initialize resets both the position and the rotation, whatever the earlier drags did.
		Assert.Contains("(0.0, 0.0, -10.0) rotation (0.0, 0.0", DragCamera("gui Initialize", ""));
	}

	[Fact]
	public void RenderAndHelps()
	{
		var aPlay = new Play();
		// This density is set before any controller exists, so the last step can check that it
		// comes back.
		RenderSettings.fogDensity = 0.2f;
		aPlay.Do("add A RenderSettingsController Fog=true FogDensity=0.5", "add B RenderSettingsController Skybox=@Sky");
		// Each step destroys the newest object with the given name and then shows what the
		// remaining controllers leave in effect. Removing B restores A's fog at 0.5, and removing
		// A restores the 0.2 set by hand.
		foreach (var (aName, aExpected) in new[] { ("", (false, 0f, "Sky")), ("B", (true, 0.5f, null)), ("A", (false, 0.2f, null)) }) {
			Object.Destroy(Engine.Objects.LastOrDefault(aObject => aObject.name == aName));
			aPlay.Do("frames 1");
			Assert.Equal(aExpected, (RenderSettings.fog, RenderSettings.fogDensity, RenderSettings.skybox?.name));
		}
		Assert.Equal("Shop", Helps.GetHelp(2).Name.English);
		// The call command prints a list as bracketed names and prints a missing help as null,
		// each on its own line.
		Assert.Equal("[Help, Help]\nnull\n", aPlay.Do("call Helps.GetHelps", "call Helps.GetHelp 3"));
	}

	[Fact]
	public void Resolution()
	{
		var aPlay = new Play();
		// Each boot uses a new screen size. The title menu's scale is expected to shrink on the
		// narrower axis, for example 640x640 gives y 0.7.
		foreach (var (aWidth, aHeight, aScale) in new[] { (1136, 640, "0.8, 1"), (640, 640, "1.0, 0.7"), (1920, 1280, "1.0, 1") }) {
			aPlay.Host.Boot(aPlay.PrefsPath, aWidth, aHeight);
			Assert.Contains("scale (" + aScale, aPlay.Do("wait 5", "show Menu_Title"));
		}
		// With IsUpdateAdjustment set, the component is expected to apply its Scale on the next
		// frame.
		aPlay.Do("add R ResolutionAdjustment IsUpdateAdjustment=true");
		var aAdjustment = Engine.Objects.Last().GetComponent<ResolutionAdjustment>();
		aAdjustment.gameObject.SendMessage("OnResolutionAdjustment", 2f);
		aAdjustment.Scale = Vector3.one * 2;
		Assert.Contains("scale (1.0, 2.0", aPlay.Do("frames 1", "show R"));
	}

	[Fact]
	public void AnimationWait()
	{
		var aPlay = new Play();
		// The spawned banner is still active after one second and is gone one second later, so it
		// removes itself when its animation ends.
		Assert.Contains("[active]", aPlay.Do("spawn UI/UI_BattleStart", "wait 1", "show UI_BattleStart(Clone)"));
		Assert.Contains("no object", aPlay.Do("wait 1", "show UI_BattleStart(Clone)"));
	}

	[Fact]
	public void MapsDebugBattle()
	{
		var aPlay = new Play(Play.Finished());
		// Reads MapManager's static field sCurrentMapID through reflection so the test can see
		// which map is loaded.
		var aMapField = typeof(MapManager).GetField("sCurrentMapID", (System.Reflection.BindingFlags)40);
		aPlay.ToShop();
		aPlay.Do("press Next", "wait 5");
		var aTree = new GameObject("Tree");
		// The Tree is parented under the map manager so that the test can watch how map changes
		// treat a child object.
		aTree.transform.parent = MapManager.GetInstance().transform;
		Assert.Equal(1, aMapField.GetValue(null));
		aPlay.Do("press Back", "wait 5");
		Assert.False(aTree.active);
		// The debug toggles give a night map, stop waves and prevent player damage. The Tree is
		// expected to be active again once the map is shown.
		aPlay.Do("press Next", "wait 5", "call GameDebug.BootDebugMenu null", "press BattleDebug", "press Night", "press StopWave", "press PlayerNoDamage");
		Assert.True(aTree.active);
		aPlay.Do("press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 33");
		// After 33 seconds of battle the map has switched to 2, the Tree has been destroyed with
		// the old map, and StopWave has kept every enemy away.
		Assert.True(aTree == null && 2.Equals(aMapField.GetValue(null)) && FindEnemy() == null);
		aPlay.Do("call GameDebug.SetStopWave false", "call GameDebug.SetPlayerNoAttack true", "wait 60");
		// Waves now run but the player can't attack, so no coins drop and the 200 HP stays whole.
		Assert.Equal((0, 200f), (DropItems.GetCoin(), BattleManager.GetPlayer().GetHP()));
		string aOut = aPlay.Do("call GameDebug.SetPlayerNoAttack false", "wait 90", "screen");
		// Once attacks are allowed again, the run reaches 100% without the result menu opening and
		// with no enemy left.
		Assert.True(aOut.Contains("100%") && !aOut.Contains("Menu_Result") && FindEnemy() == null);
	}

	[Fact]
	public void DebugMenu()
	{
		var aPlay = new Play(Play.Finished());
		aPlay.ToShop();
		// The first "True" comes from the BootDebugMenu call and the second from IsDebugMenu. A
		// press prints nothing.
		string aOut = aPlay.Do("call GameDebug.BootDebugMenu null", "press UnlockAll", "press DebugRender", "call GameDebug.IsDebugMenu", "screen");
		Assert.True(aOut.StartsWith("True\nTrue") && aOut.Contains("UnlockAll : ON") && aOut.Contains("Menu_DebugRender"));
		aOut = aPlay.Do("press DebugRender", "call GameDebug.TerminateDebugMenu", "wait 1", "call GameDebug.IsDebugMenu", "press Tab_Party", "screen");
		// The unlocks stay in effect after the debug menu closes, so the party tab shows no
		// "Locked" entries.
		Assert.True(aOut.StartsWith("False") && !aOut.Contains("Menu_Debug") && !aOut.Contains("Locked"));
	}
}
