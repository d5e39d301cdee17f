/*
 * Drives whole battles through the Play harness, whose Do runs text commands (press, wait, frames,
 * show, screen, call) and returns the text they print. The tests check that text along with state
 * read from static managers such as BattleManager, UnitManager, CostController and DropItems.
 * Battle builds a Play from save keys and walks to the shop, then ToBattle steps through the
 * briefing into the battle and keeps that walk's output in the static sLog. The helper properties
 * fetch their manager again on each use, so they follow whichever battle is running.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Expression-bodied, so the controller is looked up on each use rather than kept.
	/// </summary>
	static CostController Cost => BattleManager.GetCostController();
	static int ClassCount(UnitClass iClass) => UnitManager.GetClassCount(iClass);
	/// <summary>
	/// The first EnemyController under the enemy gate, found anew on each use.
	/// </summary>
	static EnemyController AnEnemy => BattleManager.GetEnemyGate().GetComponentInChildren<EnemyController>();

	/// <summary>
	/// A bare attacker set up with the player unit and outside any prefab, so the tests can call
	/// the attack code directly.
	/// </summary>
	static AttackerController Attacker()
	{
		var aAttacker = new GameObject().AddComponent<AttackerController>();
		aAttacker.Setup(BattleManager.GetPlayer());
		return aAttacker;
	}

	// Shop, briefing, battle.
	static string ToBattle(Play iPlay) => iPlay.Do("press Next", "wait 3", "press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 2", "show UI_BattleStart(Clone)", "wait 3");

	/// <summary>
	/// Output of the last Battle walk, read by SummonCastAndWin, and shared by every test in the
	/// class because it is static.
	/// </summary>
	static string sLog;
	/// <summary>
	/// Save keys go to Play unchanged, so callers wrap them in Play.Finished unless they want the
	/// save exactly as given, as the tutorial test does.
	/// </summary>
	static Play Battle(params (string, object)[] iSave)
	{
		var aPlay = new Play(iSave);
		aPlay.ToShop();
		sLog = ToBattle(aPlay);
		return aPlay;
	}

	[Fact]
	public void SummonCastAndWin()
	{
		var aPlay = Battle(Play.Finished(("STG_Index", 1), ("PS_000_ID", 1), ("SA_001_Level", 1), ("SS_000_ID", 1), ("GD_002_Level", 1)));
		// The walk's output must show the battle music and, later, the start banner marked active.
		Assert.Matches("BGM BATTLE(.|\n)*UI_BattleStart.* \\[active", sLog);
		int aCost = Cost.GetCost();
		Assert.Contains("\"! Swordsman [10]\"", aPlay.Screen());	// the party alert
		// Two presses on the same slot spend only 10, the Swordsman's cost, and leave one party
		// unit, so the second press must not summon again.
		aPlay.Do("press Party_0", "press Party_0");
		Assert.Equal((aCost - 10, 1, 1), (Cost.GetCost(), ClassCount(UnitClass.PARTY), ClassCount(UnitClass.GADGET)));
		aPlay.Do("press SpecialArt_0");
		// The special art puts the player in its second action state at once, and its name with
		// the 15 is on screen a frame later.
		Assert.Equal(UnitState.ACTION_002, BattleManager.GetPlayer().GetState());
		Assert.Contains("\"Flame Slash (15)\"", aPlay.Do("frames 1", "screen"));
		// After the wait, the cost has grown enough for a Cost press to reach level 2 of 5.
		Assert.Contains("Lv 2/5", aPlay.Do("wait 6", "press Cost", "frames 1", "screen"));
		string aOut = aPlay.Do("wait 60", "screen");
		// The victory screen lists 100%, with the coin total from DropItems on the next line,
		// indented by two spaces.
		Assert.Matches($"VICTORY!(.|\n)*\"100%\"\n  \"{DropItems.GetCoin()}\"", aOut);
	}

	[Fact]
	public void PauseResumeRestartExit()
	{
		var aPlay = Battle(Play.Finished());
		aPlay.Do("wait 3", "press Pause", "wait 1");
		// While paused, the cost is driven to 0 (the check below expects exactly 0 after
		// subtracting 99), so any regrowth would show.
		Cost.AddCost(-99);
		// A printout of the enemy, to compare after time passes.
		string aShowEnemy = "show Enemy_001(Clone)", aEnemy = aPlay.Do(aShowEnemy);
		Assert.Contains("Menu_Pause [enabled]", aPlay.Do("wait 5", "screen"));
		// Five seconds of pause must leave the enemy's printout unchanged and the cost still at 0.
		Assert.Equal((aEnemy, 0), (aPlay.Do(aShowEnemy), Cost.GetCost()));
		aPlay.Do("press Resume", "wait 1");
		// After Resume both must move: the enemy's printout differs and the cost grows again.
		Assert.True(aEnemy != aPlay.Do(aShowEnemy) && Cost.GetCost() > 0);
		var aOldBattle = BattleManager.GetInstance();
		Assert.Contains("Restart the battle?", aPlay.Do("press Pause", "wait 1", "press Restart", "wait 1", "screen"));
		aPlay.Do("press Yes", "wait 8");
		// Confirming Restart must create a new BattleManager instance rather than reuse the old
		// one.
		Assert.NotSame(aOldBattle, BattleManager.GetInstance());
		Assert.Contains("Menu_Main [enabled]", aPlay.Do("press Pause", "wait 1", "press Exit", "wait 1", "press Yes", "wait 8", "screen"));
	}

	[Fact]
	public void TutorialSteersAndIsSaved()
	{
		// The save holds only a last-date key, without Play.Finished's keys, and the battle opens
		// paused on the tutorial dialog.
		var aPlay = Battle(("DB_LastDate", DateTime.Now.Date.ToString()));
		Assert.True(aPlay.Screen().Contains("Summon allies") && BattleManager.IsPause());
		// Pressing Cost before any ally is summoned must leave the level at 1.
		aPlay.Do("press OK", "wait 6", "press Cost");
		Assert.Equal(1, Cost.GetLevel());
		// After a summon and a wait, the same press raises the level to 2.
		aPlay.Do("press Party_0", "wait 4", "press Cost");
		Assert.Equal(2, Cost.GetLevel());
		Assert.Contains("VICTORY!", aPlay.Do("wait 60", "screen"));
		// Winning stores TU_IsFinish as 1, so the next battle below shows no dialog and turns the
		// party alert on.
		Assert.Equal(1, PlayerPrefs.GetInt("TU_IsFinish", 0));
		aPlay.Do("press Next", "wait 8");
		ToBattle(aPlay);
		Assert.DoesNotContain("Dialog_Common", aPlay.Screen());
		Assert.True(!BattleManager.IsTutorial() && BattleManager.IsPartyAlert());
	}

	[Fact]
	public void HitsDamageLinesDefeat()
	{
		var aPlay = Battle(Play.Finished());
		var aEnemyGate = BattleManager.GetEnemyGate();
		// The ranged shot opens on the player's child hitbox, at the short reach: the far enemy is hit once.
		var aPlayer = BattleManager.GetPlayer();
		var aChild = aPlayer.GetComponentInChildren<AttackerChild>();
		// Move NONE pins the far enemy 12 units to the player's right, out of reach of anything
		// but the shot.
		var aFarEnemy = aEnemyGate.Generate(1, 0, 1);
		aFarEnemy.GetParameters().Move = MoveType.NONE;
		aFarEnemy.transform.position = aPlayer.transform.position + Vector3.right * 12;
		aPlay.Do("frames 10");
		// Expected: the hitbox belongs to the player and sits at its x plus 3, the player is in
		// its first action, and the far enemy is down to 14 HP.
		Assert.Equal((aPlayer, aPlayer.transform.position.x + 3, UnitState.ACTION_001, 14f), (aChild.GetUnit(), aChild.GetPosition(), aPlayer.GetState(), aFarEnemy.GetHP()));
		var aEnemy = aEnemyGate.Generate(1, 0, 1);
		aEnemy.GetParameters().Move = MoveType.NONE; aEnemy.transform.position = Vector3.zero;
		var aAttacker = Attacker(); aAttacker.transform.position = Vector3.left * 3;
		// Each call deals 5 damage, with the given reach, from the attacker's current spot, and
		// the enemy starts 3 units to the attacker's right.
		void AttackWithReach(float iReach) => UnitManager.DoAttack(aAttacker, new UnitAttack(5, iReach));
		AttackWithReach(2); AttackWithReach(2.5f); AttackWithReach(2.5f);
		// Clearing the already-hit list lets the enemy be hit again, and the attacker now stands
		// at x 1, beyond the enemy.
		aAttacker.ClearAlreadyHits(); aAttacker.transform.position = Vector3.right; AttackWithReach(9);
		// Set up with the enemy itself before one last attack.
		aAttacker.Setup(aEnemy); AttackWithReach(9);
		// After all these calls the HP check expects 15, and the enemy gate refuses this direct
		// damage by returning false.
		Assert.True(aEnemy.GetHP() == 15 && !aEnemyGate.Damage(5, 0, 0, false));
		Assert.True(aEnemy.Damage(1, 4, 0, false));
		// A second argument of 4 moved the enemy from x 0 to x 4, checked to 3 decimal places.
		Assert.Equal(4, aEnemy.transform.position.x, 3);
		int aEnemyCount = ClassCount(UnitClass.ENEMY);
		// A fatal hit returns true, and once the enemy is dead further damage returns false.
		Assert.True(aEnemy.Damage(99, 0, 0, false) && aEnemy.IsDead() && !aEnemy.Damage(1, 0, 0, false));
		// The kill leaves the enemy in the death state and the coin total at 5.
		Assert.Equal((UnitState.DEATH, 5), (aEnemy.GetState(), DropItems.GetCoin()));
		aPlay.Do("wait 1");
		// The dead enemy drops out of the enemy count only after one more second.
		Assert.Equal(aEnemyCount - 1, ClassCount(UnitClass.ENEMY));
		// An enemy placed on the party side at x -15 brings up the gate HP alert and has lost HP
		// by the time of the check.
		var aOrc = aEnemyGate.Generate(3, 0, 2); aOrc.transform.position = Vector3.left * 15;
		Assert.Contains("Gate HP", aPlay.Do("wait 5", "show UI_GateAlert(Clone)"));
		Assert.True(aOrc.GetHP() < 270);

		var aPositions = Enumerable.Range(0, 6).Select(i => aEnemyGate.Generate(1, i, 1).transform.position).ToArray();
		Assert.True(aPositions.All(aPosition => aPosition.x == 25) && aPositions[0] == aPositions[5]);
		Assert.Equal(new[] { -3f, -1.5f, 0, 1.5f, 3f }, aPositions.Take(5).Select(aPosition => MathF.Round(aPosition.z, 1)).OrderBy(aDepth => aDepth));
		aEnemyGate.LineCount = 4;	// an even count keeps every line inside the gate's width
		// With 4 lines the same 1.5 spacing is centred on 0, giving -2.25, -0.75, 0.75 and 2.25.
		Assert.Equal(new[] { -2.25f, -0.75f, 0.75f, 2.25f }, Enumerable.Range(0, 4).Select(i => MathF.Round(aEnemyGate.Generate(1, i, 1).transform.position.z, 2)).OrderBy(aDepth => aDepth));
		var aPartyGate = BattleManager.GetPartyGate(); aPartyGate.GenerateRandom(1, 4);
		// Four random parties take the five-line depths other than 0.
		Assert.Equal(new[] { -3f, -1.5f, 1.5f, 3f }, aPartyGate.GetComponentsInChildren<PartyController>().Select(aParty => MathF.Round(aParty.transform.position.z, 1)).OrderBy(aDepth => aDepth));

		// Damage large enough to break the party gate ends the battle in defeat.
		aPartyGate.Damage(9999, 0, 0, false);
		Assert.Contains("LOSE...", aPlay.Do("wait 2", "screen"));
	}

	[Fact]
	public void CostPlacementsWindowsVictory()
	{
		var aPlay = Battle(Play.Finished());
		var aStage = BattleManager.GetStageController();
		// Two placements of enemy 1, at times 1 and 3, replace the stage's own.
		aStage.Setup(new Stage { Placements = [new() { Time = 1, EnemyID = 1, Rate = 1 }, new() { Time = 3, EnemyID = 1, Rate = 1 }] });
		var aCost = Cost;
		// The next assertion pins the outcome: starting from 0 cost the level ends at 2, with 5
		// left of the 25 added.
		aCost.AddCost(-99); aCost.LevelUp();
		aCost.AddCost(25); aCost.LevelUp();
		Assert.Equal((2, 5), (aCost.GetLevel(), aCost.GetCost()));
		aPlay.Do("frames 29");
		Assert.Equal((0, 10), (aStage.GetPlacementCount(), aCost.GetCost()));
		// Two more frames pass time 1, and the first placement spawns one enemy.
		aPlay.Do("frames 2");
		Assert.Equal((1, 1), (aStage.GetPlacementCount(), ClassCount(UnitClass.ENEMY)));
		var aEnemy = AnEnemy;
		var aAttacker = Attacker();
		// A hit window bounded by 0.2 and 0.3, dealing 1 damage with a reach of 99.
		aAttacker.RegisterAttack(0.2f, 0.3f, new UnitAttack(1, 99));
		aPlay.Do("frames 5");
		// After 5 frames the enemy still has all of its 20 HP.
		Assert.Equal(20, aEnemy.GetHP());
		aPlay.Do("frames 10"); aAttacker.ClearAlreadyHits(); aPlay.Do("frames 10");
		// Even with the already-hit list cleared between the two 10-frame steps, only one point of
		// damage is expected, so the window has closed by the second step.
		Assert.Equal(19, aEnemy.GetHP());
		aEnemy.Damage(99, 0, 0, false);
		aPlay.Do("wait 0.6");
		// The only enemy is dead but the placement at time 3 is still to come, so the battle goes
		// on.
		Assert.True(ClassCount(UnitClass.ENEMY) == 0 && BattleManager.IsBattle());
		aPlay.Do("wait 1");
		Assert.True(aStage.IsFinish());
		// The enemy from the second placement, and killing it wins.
		AnEnemy.Damage(99, 0, 0, false);
		Assert.Contains("VICTORY!", aPlay.Do("wait 1", "screen"));
		aCost.AddCost(999);
		// After the victory, adding 999 at level 2 stops at 50.
		Assert.Equal(50, aCost.GetCost());
		for (int i = 0; i < 5; i++) { aCost.AddCost(999); aCost.LevelUp(); }
		// Five more rounds of adding and levelling stop at level 5, where the cost stops at 120.
		Assert.Equal((5, 120), (aCost.GetLevel(), aCost.GetCost()));
	}
}
