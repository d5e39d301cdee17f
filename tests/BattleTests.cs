using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	static CostController Cost => BattleManager.GetCostController();
	static int N(UnitClass c) => UnitManager.GetClassCount(c);
	static EnemyController AnEnemy => BattleManager.GetEnemyGate().GetComponentInChildren<EnemyController>();

	static AttackerController Attacker()
	{
		var a = new GameObject().AddComponent<AttackerController>();
		a.Setup(BattleManager.GetPlayer());
		return a;
	}

	// Shop, briefing, battle.
	static string Go(Play p) => p.Do("press Next", "wait 3", "press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 2", "show UI_BattleStart(Clone)", "wait 3");

	static string sLog;
	static Play Battle(params (string, object)[] iSave)
	{
		var p = new Play(iSave);
		p.ToShop();
		sLog = Go(p);
		return p;
	}

	[Fact]
	public void SummonCastAndWin()
	{
		var p = Battle(Play.Finished(("STG_Index", 1), ("PS_000_ID", 1), ("SA_001_Level", 1), ("SS_000_ID", 1), ("GD_002_Level", 1)));
		Assert.Matches("BGM BATTLE(.|\n)*UI_BattleStart.* \\[active", sLog);
		int aCost = Cost.GetCost();
		Assert.Contains("\"! Swordsman [10]\"", p.Screen());	// the party alert
		p.Do("press Party_0", "press Party_0");
		Assert.Equal((aCost - 10, 1, 1), (Cost.GetCost(), N(UnitClass.PARTY), N(UnitClass.GADGET)));
		p.Do("press SpecialArt_0");
		Assert.Equal(UnitState.ACTION_002, BattleManager.GetPlayer().GetState());
		Assert.Contains("\"Flame Slash (15)\"", p.Do("frames 1", "screen"));
		Assert.Contains("Lv 2/5", p.Do("wait 6", "press Cost", "frames 1", "screen"));
		string s = p.Do("wait 60", "screen");
		Assert.Matches($"VICTORY!(.|\n)*\"100%\"\n  \"{DropItems.GetCoin()}\"", s);
	}

	[Fact]
	public void PauseResumeRestartExit()
	{
		var p = Battle(Play.Finished());
		p.Do("wait 3", "press Pause", "wait 1");
		Cost.AddCost(-99);
		string E = "show Enemy_001(Clone)", aEnemy = p.Do(E);
		Assert.Contains("Menu_Pause [enabled]", p.Do("wait 5", "screen"));
		Assert.Equal((aEnemy, 0), (p.Do(E), Cost.GetCost()));
		p.Do("press Resume", "wait 1");
		Assert.True(aEnemy != p.Do(E) && Cost.GetCost() > 0);
		var aOld = BattleManager.GetInstance();
		Assert.Contains("Restart the battle?", p.Do("press Pause", "wait 1", "press Restart", "wait 1", "screen"));
		p.Do("press Yes", "wait 8");
		Assert.NotSame(aOld, BattleManager.GetInstance());
		Assert.Contains("Menu_Main [enabled]", p.Do("press Pause", "wait 1", "press Exit", "wait 1", "press Yes", "wait 8", "screen"));
	}

	[Fact]
	public void TutorialSteersAndIsSaved()
	{
		var p = Battle(("DB_LastDate", DateTime.Now.Date.ToString()));
		Assert.True(p.Screen().Contains("Summon allies") && BattleManager.IsPause());
		p.Do("press OK", "wait 6", "press Cost");
		Assert.Equal(1, Cost.GetLevel());
		p.Do("press Party_0", "wait 4", "press Cost");
		Assert.Equal(2, Cost.GetLevel());
		Assert.Contains("VICTORY!", p.Do("wait 60", "screen"));
		Assert.Equal(1, PlayerPrefs.GetInt("TU_IsFinish"));
		p.Do("press Next", "wait 8");
		Go(p);
		Assert.DoesNotContain("Dialog_Common", p.Screen());
		Assert.True(!BattleManager.IsTutorial() && BattleManager.IsPartyAlert());
	}

	[Fact]
	public void HitsDamageLinesDefeat()
	{
		var p = Battle(Play.Finished());
		var g = BattleManager.GetEnemyGate();
		// The ranged shot opens on the player's child hitbox, at the short reach: the far enemy is hit once.
		var aPlayer = BattleManager.GetPlayer();
		var aChild = aPlayer.GetComponentInChildren<AttackerChild>();
		var aFar = g.Generate(1, 0, 1);
		aFar.GetParameters().Move = MoveType.NONE;
		aFar.transform.position = aPlayer.transform.position + Vector3.right * 12;
		p.Do("frames 10");
		Assert.Equal((aPlayer, aPlayer.transform.position.x + 3, UnitState.ACTION_001, 14f), (aChild.GetUnit(), aChild.GetPosition(), aPlayer.GetState(), aFar.GetHP()));
		var e = g.Generate(1, 0, 1);
		e.GetParameters().Move = MoveType.NONE; e.transform.position = Vector3.zero;
		var a = Attacker(); a.transform.position = Vector3.left * 3;
		void Hit(float r) => UnitManager.DoAttack(a, new UnitAttack(5, r));
		Hit(2); Hit(2.5f); Hit(2.5f);
		a.ClearAlreadyHits(); a.transform.position = Vector3.right; Hit(9);
		a.Setup(e); Hit(9);
		Assert.True(e.GetHP() == 15 && !g.Damage(5, 0, 0, false));
		Assert.True(e.Damage(1, 4, 0, false));
		Assert.Equal(4, e.transform.position.x, 3);
		int n = N(UnitClass.ENEMY);
		Assert.True(e.Damage(99, 0, 0, false) && e.IsDead() && !e.Damage(1, 0, 0, false));
		Assert.Equal((UnitState.DEATH, 5), (e.GetState(), DropItems.GetCoin()));
		p.Do("wait 1");
		Assert.Equal(n - 1, N(UnitClass.ENEMY));
		var aOrc = g.Generate(3, 0, 2); aOrc.transform.position = Vector3.left * 15;
		Assert.Contains("Gate HP", p.Do("wait 5", "show UI_GateAlert(Clone)"));
		Assert.True(aOrc.GetHP() < 270);

		var aAt = Enumerable.Range(0, 6).Select(i => g.Generate(1, i, 1).transform.position).ToArray();
		Assert.True(aAt.All(v => v.x == 25) && aAt[0] == aAt[5]);
		Assert.Equal(new[] { -3f, -1.5f, 0, 1.5f, 3f }, aAt.Take(5).Select(v => MathF.Round(v.z, 1)).OrderBy(z => z));
		var aParty = BattleManager.GetPartyGate(); aParty.GenerateRandom(1, 4);
		Assert.Equal(new[] { -3f, -1.5f, 1.5f, 3f }, aParty.GetComponentsInChildren<PartyController>().Select(o => MathF.Round(o.transform.position.z, 1)).OrderBy(z => z));

		aParty.Damage(9999, 0, 0, false);
		Assert.Contains("LOSE...", p.Do("wait 2", "screen"));
	}

	[Fact]
	public void CostPlacementsWindowsVictory()
	{
		var p = Battle(Play.Finished());
		var s = BattleManager.GetStageController();
		s.Setup(new Stage { Placements = [new() { Time = 1, EnemyID = 1, Rate = 1 }, new() { Time = 3, EnemyID = 1, Rate = 1 }] });
		var c = Cost;
		c.AddCost(-99); c.LevelUp();
		c.AddCost(25); c.LevelUp();
		Assert.Equal((2, 5), (c.GetLevel(), c.GetCost()));
		p.Do("frames 29");
		Assert.Equal((0, 10), (s.GetPlacementCount(), c.GetCost()));
		p.Do("frames 2");
		Assert.Equal((1, 1), (s.GetPlacementCount(), N(UnitClass.ENEMY)));
		var e = AnEnemy;
		var a = Attacker();
		a.RegisterAttack(0.2f, 0.3f, new UnitAttack(1, 99));
		p.Do("frames 5");
		Assert.Equal(20, e.GetHP());
		p.Do("frames 10"); a.ClearAlreadyHits(); p.Do("frames 10");
		Assert.Equal(19, e.GetHP());
		e.Damage(99, 0, 0, false);
		p.Do("wait 0.6");
		Assert.True(N(UnitClass.ENEMY) == 0 && BattleManager.IsBattle());
		p.Do("wait 1");
		Assert.True(s.IsFinish());
		AnEnemy.Damage(99, 0, 0, false);
		Assert.Contains("VICTORY!", p.Do("wait 1", "screen"));
		c.AddCost(999);
		Assert.Equal(50, c.GetCost());
		for (int i = 0; i < 5; i++) { c.AddCost(999); c.LevelUp(); }
		Assert.Equal((5, 120), (c.GetLevel(), c.GetCost()));
	}
}
