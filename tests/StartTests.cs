/*
 * Boots to the title and then the shop, and checks that the quit writes the coins. A value edited
 * into the file by hand is read back at the next boot.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTitleThenShopAndTheSaveComesBack()
	{
		var aPlay = new Play(Play.Finished());
		aPlay.Do("wait 5");
		Assert.StartsWith("Menu_Title [enabled]", aPlay.Screen().Trim());
		string aShop = aPlay.Do("press Start", "wait 3", "screen");
		Assert.Contains("Menu_Main [enabled]", aShop);
		Assert.Contains("\"0\"", aShop);
		Assert.Contains("\"Next: Stage 1\"", aShop);
		Assert.Contains("\"Melee attack\"", aShop);
		aPlay.Do("quit");
		Assert.Equal(0, PlayerPrefs.GetInt("Coin_Count", 0));

		// Editing the file directly shows that the boot reads the file rather than a copy held in
		// memory.
		string aSave = File.ReadAllText(aPlay.PrefsPath).Replace("key=\"Coin_Count\">0<", "key=\"Coin_Count\">1234<");
		File.WriteAllText(aPlay.PrefsPath, aSave);
		aPlay.Host.Boot(aPlay.PrefsPath);
		Assert.Contains("\"1234\"", aPlay.ToShop());
	}
}
