using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TitleTests : IDisposable
{
	static Play New() => new Play(Play.Finished(("Configured", 1), ("Language", "ENGLISH")));

	public void Dispose() => Localize.SetLanguage(Localize.Language.ENGLISH);

	static string S(Play p, params string[] c) { p.Do(c); return p.Screen(); }

	[Fact]
	public void TitleStartsOptionsCredits()
	{
		var p = New();
		Assert.Contains("BGM TITLE", p.Do("wait 5"));
		Assert.StartsWith("Menu_Option", S(p, "press Option", "wait 1"));
		Assert.StartsWith("Menu_Credits", S(p, "press Close", "wait 1", "press Credits", "wait 1"));
		Assert.StartsWith("Menu_Main", S(p, "press Back", "wait 1", "press Start", "wait 3"));
	}

	[Fact]
	public void OptionsOnTitleSaveSoundAndLanguage()
	{
		var p = New();
		Assert.Contains("\"OFF\"", S(p, "wait 5", "press Option", "wait 1"));
		var s = p.Do("press BGM", "press SE", "press ArrowNext", "wait 1", "show SoundManager", "screen");
		Assert.Equal(2, Regex.Matches(s, "volume = 0").Count);
		Assert.Contains("\"끄기\"", s);
		Assert.Contains("\"크레딧\"", s);
		p.Do("quit");
		Assert.Equal("KOREAN", PlayerPrefs.GetString("Language"));
		Assert.Equal(0, PlayerPrefs.GetInt("SM_IsBGM") + PlayerPrefs.GetInt("SM_IsSE"));
		Dispose();
		p.Host.Boot(p.PrefsPath);
		Assert.Contains("\"시작\"", S(p, "wait 5"));
	}

	[Fact]
	public void OptionsFromShopCycleAndToTitle()
	{
		var p = New();
		p.ToShop();
		var s = S(p, "press Menu", "wait 1", "press ArrowPrevious", "wait 1");
		Assert.Contains("\"出撃\"", s);
		Assert.Contains("\"オン\"", s.Substring(s.IndexOf("タイトルへ")));
		Assert.Contains("\"한국어\"", S(p, "press ArrowPrevious", "wait 1"));
		Assert.StartsWith("Dialog_Common", S(p, "press ArrowNext", "press Title", "wait 1"));
		Assert.StartsWith("Menu_Option [e", S(p, "press No", "wait 1"));
		Assert.StartsWith("Menu_Title [e", S(p, "press Title", "wait 1", "press Yes", "wait 4"));
	}

	[Fact]
	public void CreditsScrollAndClose()
	{
		var p = New();
		Assert.StartsWith("Menu_Credits [enabled]\n  \"Credits\"\n  \"Design", S(p, "wait 5", "press Credits", "wait 1"));
		Assert.True(Engine.Objects.First(o => o.name == "Text_4").GetComponent<SpriteText>().IsHidden());
		float a = Y(p, "wait 0"), b = Y(p, "wait 20"), c = Y(p, "wait 6");
		Assert.True(a < b && c < a);
		Assert.StartsWith("Menu_Title [e", S(p, "press Back", "wait 1"));
	}

	static float Y(Play p, string w) => float.Parse(Regex.Match(p.Do(w, "show Scroll"), @"\(\S+ (\S+),").Groups[1].Value);

	[Fact]
	public void EscapeAsksToQuit()
	{
		var p = New();
		Assert.DoesNotContain("Dialog_Quit", S(p, "wait 5", "press Start", "key Escape", "wait 3"));
		Assert.StartsWith("Dialog_Quit [e", S(p, "key Escape", "wait 1"));
		Assert.DoesNotContain("Dialog_Quit", S(p, "press No", "wait 1"));
		p.Do("key Escape", "wait 1");
		Assert.False(p.Host.Run("press Yes") && p.Host.Run("wait 1"));
		Assert.Contains("MinorVersion", System.IO.File.ReadAllText(p.PrefsPath));
	}

	[Fact]
	public void StringsFollowLanguage()
	{
		new Play();
		var t = new Localize.String { Japanese = "a", English = "b", Korean = "c" };
		string s = "";
		for (int i = 0; i < 4; i++) { Localize.SetLanguage((Localize.Language)i); s += t.Get() ?? "-"; }
		Assert.Equal("abc-", s);
		Localize.SetLanguage("JAPANESE");
		Assert.Equal("次はステージ7", GameStrings.GetStringFormat("Shop_Next_Stage", 7));
	}
}
