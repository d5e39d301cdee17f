using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void SignsInOnlyWhenNotSignedIn()
	{
		var p = new Play(Play.Finished());
		var aLog = new StringWriter();
		Engine.Log = aLog.WriteLine;
		MainActivity.sInstance = new MainActivity();
		p.Host.Boot(p.PrefsPath);
		Assert.Contains("signed in", aLog.ToString());
		aLog.GetStringBuilder().Clear();
		p.Host.Boot(p.PrefsPath);
		Assert.DoesNotContain("signed in", aLog.ToString());
	}

	[Fact]
	public void ReportsEveryAchievementEveryTenSeconds()
	{
		MainActivity.sInstance = new MainActivity();
		var p = new Play(Play.Finished(("Coin_TotalCount", 2500), ("STG_Index", 3), ("ST_001_Level", 3), ("SA_001_Level", 2), ("PT_001_Level", 2), ("GD_001_Level", 2)));
		Assert.DoesNotContain("achievement", p.Do("wait 9.5"));
		string s = p.Do("wait 1");
		foreach (string a in new[] { "coin_10000 25", "stage_6 50", "stage_all 0", "stage_special 0", "player_hp_max 60", "player_all_max 0",
			"skill_1_max 66.67", "skill_all_max 0", "party_1_max 50", "party_all_max 0", "gadget_1_max 40", "gadget_all_max 0" })
			Assert.Contains("achievement " + a + "%", s);
		Assert.Contains("achievement coin_10000", p.Do("wait 10"));

		var aMax = Play.Finished(("Coin_TotalCount", 20000), ("STG_Index", 12), ("STG_IsAllClear", 1), ("STG_IsSpecialClear", 1));
		aMax = [.. aMax, .. from k in new[] { "ST", "SA", "PT", "GD" } from i in Enumerable.Range(1, 4) select ((string, object))($"{k}_{i:000}_Level", 99)];
		MainActivity.sInstance = new MainActivity();
		s = new Play(aMax).Do("wait 11");
		Assert.Equal(12, Regex.Matches(s, @"achievement \w+ 100%").Count);
	}

	[Fact]
	public void ShowAchievementsUIReachesTheActivity()
	{
		var p = new Play(Play.Finished());
		Assert.Contains("[services] achievements:", p.Do("call AchievementManager.ShowAchievementsUI"));
	}

	[Fact]
	public void SignaturesAndParamsByType()
	{
		Assert.Equal("(Ljava/lang/String;D)V", EL_JNISignature.Function(EL_JNISignature.VOID, EL_JNISignature.STRING, EL_JNISignature.DOUBLE));
		Assert.Equal("()Z", EL_JNISignature.Function("Z"));
		Assert.Equal("La/B;", EL_JNISignature.Class("a/B"));
		Assert.Equal("[I", EL_JNISignature.Array("I"));
		var m = typeof(AchievementManager).GetMethod("MakeParams", BindingFlags.NonPublic | BindingFlags.Static);
		var v = (jvalue[])m.Invoke(null, [new object[] { true, (byte)2, 'c', (short)4, 5, 6L, 7f, 8.5, "s", (IntPtr)9 }]);
		Assert.True(v[0].z);
		Assert.Equal((2, 'c', 4, 5, 6L, 7f, 8.5), (v[1].b, v[2].c, v[3].s, v[4].i, v[5].j, v[6].f, v[7].d));
		Assert.NotEqual(IntPtr.Zero, v[8].l);
		Assert.Equal((IntPtr)9, v[9].l);
		Assert.Throws<TargetInvocationException>(() => m.Invoke(null, [new object[] { null }]));
	}
}
