using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : System.IDisposable
{
	public void Dispose() { foreach (var m in typeof(GameDebug).GetMethods()) if (m.Name[0] == 'S') m.Invoke(null, [false]); }
	static object Enemy() => Object.FindObjectOfType(typeof(EnemyController));

	[Fact]
	public void Camera()
	{
		var p = new Play();
		string C(string c, string m) => p.Do(c, "frames 1", "mouse 0 0 down", "frames 1", m, "frames 1", "mouse 0 0 up", "show Camera");
		p.Do("add Camera EasyViewerCamera position=0,0,-10");
		Assert.Contains("(5.0, 10.0, -10.0)", C("", "mouse 10 20"));
		Assert.Contains("(0.0, 10.0, -8.7) rotation (0.0, 30", C("gui ROTATION", "mouse 30 0"));
		Assert.Contains("(5.0, 10.0, 0.0)", C("gui ZOOM", "mouse 0 100"));
		Assert.Contains("(0.0, 0.0, -10.0) rotation (0.0, 0.0", C("gui Initialize", ""));
	}

	[Fact]
	public void RenderAndHelps()
	{
		var p = new Play();
		RenderSettings.fogDensity = 0.2f;
		p.Do("add A RenderSettingsController Fog=true FogDensity=0.5", "add B RenderSettingsController Skybox=@Sky");
		foreach (var (n, v) in new[] { ("", (false, 0f, "Sky")), ("B", (true, 0.5f, null)), ("A", (false, 0.2f, null)) }) {
			Object.Destroy(Engine.Objects.LastOrDefault(o => o.name == n));
			p.Do("frames 1");
			Assert.Equal(v, (RenderSettings.fog, RenderSettings.fogDensity, RenderSettings.skybox?.name));
		}
		Assert.Equal("Shop", Helps.GetHelp(2).Name.English);
		Assert.Equal("[Help, Help]\nnull\n", p.Do("call Helps.GetHelps", "call Helps.GetHelp 3"));
	}

	[Fact]
	public void Resolution()
	{
		var p = new Play();
		foreach (var (w, h, s) in new[] { (1136, 640, "0.8, 1"), (640, 640, "1.0, 0.7"), (1920, 1280, "1.0, 1") }) {
			p.Host.Boot(p.PrefsPath, w, h);
			Assert.Contains("scale (" + s, p.Do("wait 5", "show Menu_Title"));
		}
		p.Do("add R ResolutionAdjustment IsUpdateAdjustment=true");
		var r = Engine.Objects.Last().GetComponent<ResolutionAdjustment>();
		r.SendMessage("OnResolutionAdjustment", 2f);
		r.Scale = Vector3.one * 2;
		Assert.Contains("scale (1.0, 2.0", p.Do("frames 1", "show R"));
	}

	[Fact]
	public void AnimationWait()
	{
		var p = new Play();
		Assert.Contains("[active]", p.Do("spawn UI/UI_BattleStart", "wait 1", "show UI_BattleStart(Clone)"));
		Assert.Contains("no object", p.Do("wait 1", "show UI_BattleStart(Clone)"));
	}

	[Fact]
	public void MapsDebugBattle()
	{
		var p = new Play(Play.Finished());
		var f = typeof(MapManager).GetField("sCurrentMapID", (System.Reflection.BindingFlags)40);
		p.ToShop();
		p.Do("press Next", "wait 5");
		var t = new GameObject("Tree");
		t.transform.parent = MapManager.GetInstance().transform;
		Assert.Equal(1, f.GetValue(null));
		p.Do("press Back", "wait 5");
		Assert.False(t.active);
		p.Do("press Next", "wait 5", "call GameDebug.BootDebugMenu null", "press BattleDebug", "press Night", "press StopWave", "press PlayerNoDamage");
		Assert.True(t.active);
		p.Do("press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 33");
		Assert.True(t == null && 2.Equals(f.GetValue(null)) && Enemy() == null);
		p.Do("call GameDebug.SetStopWave false", "call GameDebug.SetPlayerNoAttack true", "wait 60");
		Assert.Equal((0, 200f), (DropItems.GetCoin(), BattleManager.GetPlayer().GetHP()));
		string s = p.Do("call GameDebug.SetPlayerNoAttack false", "wait 90", "screen");
		Assert.True(s.Contains("100%") && !s.Contains("Menu_Result") && Enemy() == null);
	}

	[Fact]
	public void DebugMenu()
	{
		var p = new Play(Play.Finished());
		p.ToShop();
		string s = p.Do("call GameDebug.BootDebugMenu null", "press UnlockAll", "press DebugRender", "call GameDebug.IsDebugMenu", "screen");
		Assert.True(s.StartsWith("True\nTrue") && s.Contains("UnlockAll : ON") && s.Contains("Menu_DebugRender"));
		s = p.Do("press DebugRender", "call GameDebug.TerminateDebugMenu", "wait 1", "call GameDebug.IsDebugMenu", "press Tab_Party", "screen");
		Assert.True(s.StartsWith("False") && !s.Contains("Menu_Debug") && !s.Contains("Locked"));
	}
}
