using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh game from the Boot prefab, driven in-process with the player's commands.
public class Play
{
	private readonly StringWriter mOut = new StringWriter();
	public readonly PlayerHost Host;
	public readonly string PrefsPath = Path.GetTempFileName();

	// iSave: the save the test writes itself, ints, floats or strings by key.
	public Play(params (string Key, object Value)[] iSave)
	{
		Host = new PlayerHost(mOut);
		// Statics outlive a world; a new process starts with these.
		Localize.SetLanguage(Localize.Language.ENGLISH);
		DailyBonuses.SetLastBonusDate(DateTime.MinValue);
		PlayerPrefs.FilePath = PrefsPath;
		PlayerPrefs.DeleteAll();
		foreach (var aPair in iSave) {
			if (aPair.Value is int aInt) PlayerPrefs.SetInt(aPair.Key, aInt);
			else if (aPair.Value is float aFloat) PlayerPrefs.SetFloat(aPair.Key, aFloat);
			else PlayerPrefs.SetString(aPair.Key, aPair.Value.ToString());
		}
		PlayerPrefs.Save();
		Host.Boot(PrefsPath);
	}

	// A save past the tutorial whose daily bonus is already paid today.
	public static (string, object)[] Finished(params (string, object)[] iMore)
	{
		var aSave = new (string, object)[] { ("TU_IsFinish", 1), ("TU_IsGuideMessage", 0), ("DB_LastDate", DateTime.Now.Date.ToString()) };
		return [.. aSave, .. iMore];
	}

	// Runs the commands; returns what they printed.
	public string Do(params string[] iLines)
	{
		int aStart = mOut.GetStringBuilder().Length;
		foreach (string aLine in iLines) Host.Run(aLine);
		return mOut.ToString().Substring(aStart);
	}

	public string Screen() => Do("screen");

	// From boot through the title to the shop.
	public string ToShop() => Do("wait 5", "press Start", "wait 3", "screen");
}
