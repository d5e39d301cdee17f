/*
 * Checks the title screen and the options: the menus and the credits, sound and language settings
 * saved and restored, cycling the language from the shop, the confirm dialogs, scrolling credits,
 * quitting with Escape, and looking up localized strings. The language is static, so Dispose sets
 * it back to English after each test.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TitleTests : IDisposable
{
	/// <summary>
	/// Configured and Language are saved so that no language choice comes up and the screens start
	/// in English.
	/// </summary>
	static Play EnglishPlay() => new Play(Play.Finished(("Configured", 1), ("Language", "ENGLISH")));

	public void Dispose() => Localize.SetLanguage(Localize.Language.ENGLISH);

	static string ScreenAfter(Play iPlay, params string[] iCommands) { iPlay.Do(iCommands); return iPlay.Screen(); }

	[Fact]
	public void TitleStartsOptionsCredits()
	{
		var aPlay = EnglishPlay();
		Assert.Contains("BGM TITLE", aPlay.Do("wait 5"));
		Assert.StartsWith("Menu_Option", ScreenAfter(aPlay, "press Option", "wait 1"));
		Assert.StartsWith("Menu_Credits", ScreenAfter(aPlay, "press Close", "wait 1", "press Credits", "wait 1"));
		Assert.StartsWith("Menu_Main", ScreenAfter(aPlay, "press Back", "wait 1", "press Start", "wait 3"));
	}

	[Fact]
	public void OptionsOnTitleSaveSoundAndLanguage()
	{
		var aPlay = EnglishPlay();
		Assert.Contains("\"OFF\"", ScreenAfter(aPlay, "wait 5", "press Option", "wait 1"));
		var aOut = aPlay.Do("press BGM", "press SE", "press ArrowNext", "wait 1", "show SoundManager", "screen");
		// BGM and SE are both muted, so two volumes show 0.
		Assert.Equal(2, Regex.Matches(aOut, "volume = 0").Count);
		Assert.Contains("\"끄기\"", aOut);
		Assert.Contains("\"크레딧\"", aOut);
		aPlay.Do("quit");
		Assert.Equal("KOREAN", PlayerPrefs.GetString("Language", ""));
		Assert.Equal(0, PlayerPrefs.GetInt("SM_IsBGM", 0) + PlayerPrefs.GetInt("SM_IsSE", 0));
		// Switches to English before the reboot, so the Korean start label can only come from the
		// saved language.
		Dispose();
		aPlay.Host.Boot(aPlay.PrefsPath);
		Assert.Contains("\"시작\"", ScreenAfter(aPlay, "wait 5"));
	}

	[Fact]
	public void OptionsFromShopCycleAndToTitle()
	{
		var aPlay = EnglishPlay();
		aPlay.ToShop();
		// ArrowPrevious from English goes to Japanese, and the next one goes on to Korean.
		var aOut = ScreenAfter(aPlay, "press Menu", "wait 1", "press ArrowPrevious", "wait 1");
		Assert.Contains("\"出撃\"", aOut);
		// The ON label is searched only after the return-to-title entry, so the sound toggle is
		// what is matched.
		Assert.Contains("\"オン\"", aOut.Substring(aOut.IndexOf("タイトルへ")));
		Assert.Contains("\"한국어\"", ScreenAfter(aPlay, "press ArrowPrevious", "wait 1"));
		Assert.StartsWith("Dialog_Common", ScreenAfter(aPlay, "press ArrowNext", "press Title", "wait 1"));
		// Answering No goes back to the options, and Yes then goes on to the title.
		Assert.StartsWith("Menu_Option [e", ScreenAfter(aPlay, "press No", "wait 1"));
		Assert.StartsWith("Menu_Title [e", ScreenAfter(aPlay, "press Title", "wait 1", "press Yes", "wait 4"));
	}

	[Fact]
	public void CreditsScrollAndClose()
	{
		var aPlay = EnglishPlay();
		Assert.StartsWith("Menu_Credits [enabled]\n  \"Credits\"\n  \"Design", ScreenAfter(aPlay, "wait 5", "press Credits", "wait 1"));
		Assert.True(Engine.Objects.First(aObject => aObject.name == "Text_4").GetComponent<SpriteText>().IsHidden());
		// The first read is the start, the second comes after 20 seconds of scrolling, and the
		// third comes 6 seconds later, once the scroll has started over from below the start.
		float aStart = ScrollPositionY(aPlay, "wait 0"), aScrolled = ScrollPositionY(aPlay, "wait 20"), aRestarted = ScrollPositionY(aPlay, "wait 6");
		Assert.True(aStart < aScrolled && aRestarted < aStart);
		Assert.StartsWith("Menu_Title [e", ScreenAfter(aPlay, "press Back", "wait 1"));
	}

	/// <summary>
	/// Takes the second number in the first parenthesis. For example "(0.0, 1.5, 0.0)" gives 1.5.
	/// </summary>
	static float ScrollPositionY(Play iPlay, string iStep) => float.Parse(Regex.Match(iPlay.Do(iStep, "show Scroll"), @"\(\S+ (\S+),").Groups[1].Value);

	[Fact]
	public void EscapeAsksToQuit()
	{
		var aPlay = EnglishPlay();
		// Escape pressed during the change to the shop doesn't open the quit dialog.
		Assert.DoesNotContain("Dialog_Quit", ScreenAfter(aPlay, "wait 5", "press Start", "key Escape", "wait 3"));
		Assert.StartsWith("Dialog_Quit [e", ScreenAfter(aPlay, "key Escape", "wait 1"));
		Assert.DoesNotContain("Dialog_Quit", ScreenAfter(aPlay, "press No", "wait 1"));
		aPlay.Do("key Escape", "wait 1");
		// Once Yes quits, at least one of the two runs must return false.
		Assert.False(aPlay.Host.Run("press Yes") && aPlay.Host.Run("wait 1"));
		// Quitting writes the save, which holds the MinorVersion key.
		Assert.Contains("MinorVersion", System.IO.File.ReadAllText(aPlay.PrefsPath));
	}

	[Fact]
	public void StringsFollowLanguage()
	{
		// Building a Play resets the statics and the language.
		new Play();
		var aString = new Localize.String { Japanese = "a", English = "b", Korean = "c" };
		string aTexts = "";
		// Languages 0 to 2 give a, b and c. The fourth has no text, and its null is written as
		// "-".
		for (int i = 0; i < 4; i++) { Localize.SetLanguage((Localize.Language)i); aTexts += aString.Get() ?? "-"; }
		Assert.Equal("abc-", aTexts);
		Localize.SetLanguage("JAPANESE");
		Assert.Equal("次はステージ7", GameStrings.GetStringFormat("Shop_Next_Stage", 7));
	}
}
