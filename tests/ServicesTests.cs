/*
 * Checks the platform services: sign-in happens once per activity, achievement progress is sent
 * every ten seconds, the achievements screen is opened, and JNI signatures and call parameters are
 * built. Each test puts a fresh MainActivity in its static slot so the sign-in state doesn't carry
 * over. Engine.Log catches what the services print.
 */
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
		var aPlay = new Play(Play.Finished());
		var aLog = new StringWriter();
		// Sends the engine log into aLog, since the sign-in message goes there and not to the
		// command output.
		Engine.Log = aLog.WriteLine;
		MainActivity.sInstance = new MainActivity();
		aPlay.Host.Boot(aPlay.PrefsPath);
		Assert.Contains("signed in", aLog.ToString());
		aLog.GetStringBuilder().Clear();
		// The same activity is already signed in, so this boot is expected to log nothing.
		aPlay.Host.Boot(aPlay.PrefsPath);
		Assert.DoesNotContain("signed in", aLog.ToString());
	}

	[Fact]
	public void ReportsEveryAchievementEveryTenSeconds()
	{
		MainActivity.sInstance = new MainActivity();
		var aPlay = new Play(Play.Finished(("Coin_TotalCount", 2500), ("STG_Index", 3), ("ST_001_Level", 3), ("SA_001_Level", 2), ("PT_001_Level", 2), ("GD_001_Level", 2)));
		// Nothing is reported before ten seconds have passed.
		Assert.DoesNotContain("achievement", aPlay.Do("wait 9.5"));
		string aOut = aPlay.Do("wait 1");
		// Each line gives the progress toward one achievement. For example, 2500 total coins make
		// coin_10000 read 25%.
		foreach (string aAchievement in new[] { "coin_10000 25", "stage_6 50", "stage_all 0", "stage_special 0", "player_hp_max 60", "player_all_max 0",
			"skill_1_max 66.67", "skill_all_max 0", "party_1_max 50", "party_all_max 0", "gadget_1_max 40", "gadget_all_max 0" })
			Assert.Contains("achievement " + aAchievement + "%", aOut);
		Assert.Contains("achievement coin_10000", aPlay.Do("wait 10"));

		var aMaxedSave = Play.Finished(("Coin_TotalCount", 20000), ("STG_Index", 12), ("STG_IsAllClear", 1), ("STG_IsSpecialClear", 1));
		// Adds the level keys for ST, SA, PT and GD, members 1 to 4, each set to 99. That makes 16
		// keys such as "ST_001_Level".
		aMaxedSave = [.. aMaxedSave, .. from aPrefix in new[] { "ST", "SA", "PT", "GD" } from i in Enumerable.Range(1, 4) select ((string, object))($"{aPrefix}_{i:000}_Level", 99)];
		MainActivity.sInstance = new MainActivity();
		aOut = new Play(aMaxedSave).Do("wait 11");
		// With every value past its goal, all 12 achievements report 100%.
		Assert.Equal(12, Regex.Matches(aOut, @"achievement \w+ 100%").Count);
	}

	[Fact]
	public void ShowAchievementsUIReachesTheActivity()
	{
		var aPlay = new Play(Play.Finished());
		Assert.Contains("[services] achievements:", aPlay.Do("call AchievementManager.ShowAchievementsUI"));
	}

	[Fact]
	public void SignaturesAndParamsByType()
	{
		// The parameter types come first in parentheses, followed by the return type, so String
		// and double returning void give "(Ljava/lang/String;D)V".
		Assert.Equal("(Ljava/lang/String;D)V", EL_JNISignature.Function(EL_JNISignature.VOID, EL_JNISignature.STRING, EL_JNISignature.DOUBLE));
		Assert.Equal("()Z", EL_JNISignature.Function("Z"));
		Assert.Equal("La/B;", EL_JNISignature.Class("a/B"));
		Assert.Equal("[I", EL_JNISignature.Array("I"));
		var aMakeParams = typeof(AchievementManager).GetMethod("MakeParams", BindingFlags.NonPublic | BindingFlags.Static);
		// Each argument goes into the jvalue field for its type. The string becomes a new non-zero
		// reference, and the IntPtr is passed on as it is.
		var aValues = (jvalue[])aMakeParams.Invoke(null, [new object[] { true, (byte)2, 'c', (short)4, 5, 6L, 7f, 8.5, "s", (IntPtr)9 }]);
		Assert.True(aValues[0].z);
		Assert.Equal((2, 'c', 4, 5, 6L, 7f, 8.5), (aValues[1].b, aValues[2].c, aValues[3].s, aValues[4].i, aValues[5].j, aValues[6].f, aValues[7].d));
		Assert.NotEqual(IntPtr.Zero, aValues[8].l);
		Assert.Equal((IntPtr)9, aValues[9].l);
		// Reflection wraps the exception that MakeParams throws on a null argument.
		Assert.Throws<TargetInvocationException>(() => aMakeParams.Invoke(null, [new object[] { null }]));
	}
}
