/*
 * Drives the battle scene end to end through Play: each test starts at the title with no server,
 * gets into GameScene for a chosen stage, then alternates scripted commands with assertions. The
 * commands are waits, taps at screen points, button clicks and named handler calls. The assertions
 * check the scene name, printed label text, GameDataManager and the saved data, and most tests end
 * by asserting that Play.Errors is empty. Battle and Until set up and poll; Fire and Tap stage a
 * shot or a tap on a chosen unit. G, E, Ships and Enemies look up the live managers again on each
 * use, so they follow whatever scene is loaded.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle (GameScene) and its tutorial, with the ships, enemies, bullets and items that the start builds.
public class BattleTests {
	/// <summary>
	/// Stage 0 is the tutorial, as the tutorial test uses it; stageId is set before the load so the
	/// new scene can read it.
	/// </summary>
	static Play Battle(int stage = 1) {
		var play = new Play(withServer: false).ToTitle();
		GameDataManager.stageId = stage;
		Application.LoadLevel("GameScene");
		play.Do("wait 1");
		return play;
	}

	/// <summary>
	/// Polls after each "wait 0.1", so the default of 40 allows about 400 tries. The final Assert
	/// checks done once more and fails the test if it never came true.
	/// </summary>
	static void Until(Play play, Func<bool> done, float seconds = 40) {
		for (float t = 0; t < seconds && !done(); t += 0.1f) play.Do("wait 0.1");
		Assert.True(done());
	}

	static GameSceneManager G => Play.Get<GameSceneManager>();
	static Emitter E => Play.Get<Emitter>();
	static GameObject[] Ships => G.units.Cast<GameObject>().ToArray();
	static GameObject[] Enemies => E.enemys.Cast<GameObject>().ToArray();
	/// <summary>
	/// Items already tapped (taped) are left out, so the loops that tap every item don't tap one
	/// twice.
	/// </summary>
	static Item[] Items => UnityEngine.Object.FindObjectsOfType<Item>().Where(i => !i.taped).ToArray();

	// A tap on the object, a little above its centre, where the shots aimed at it do not pass.
	static string Tap(GameObject go) {
		Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position + new Vector3(0f, 0.1f, 0f));
		return "tap " + s.x + " " + s.y;
	}

	// Both sides hold their fire and the shots in flight run out; then the unit fires one shot of its
	// own bullet from its muzzle at the target, with the given power and hit rate.
	static void Fire(Play play, GameObject from, GameObject at, float power, float rate = 100) {
		G.isPlaying = false;
		play.Do("wait 2.1");
		var unit = from.GetComponent<BaseUnit>();
		unit.atk = power;
		unit.rate = rate;
		// Enemies fire from turret/bulletposition and ships from the first child of
		// bullet_position. LookAt2D turns that muzzle toward the target, so the single Shot is
		// aimed at it.
		Transform muzzle = from.tag == "Enemy" ? from.transform.FindChild("turret").FindChild("bulletposition") : from.transform.FindChild("bullet_position").GetChild(0);
		muzzle.LookAt2D(at.transform, Vector2.up);
		// atk and rate are set before Shot, so this one shot carries the test's power and hit
		// rate.
		unit.Shot(muzzle);
		play.Do("wait 0.5");
	}

	internal static string Count(string weapon) => GameObject.Find(weapon).transform.FindChild("count").FindChild("Count").GetComponent<UILabel>().text;

	// A player past the tutorial picks stage 1 on the map; the fleet fights by itself and the player
	// taps each item that a sunk enemy drops.
	[Fact]
	public void AStageFromTheMapIsPlayedByWaitsAndTapsToItsResult() {
		using var play = new Play(withServer: false).ToTitle();
		// Progress 5 is what the tutorial leaves when it ends (see the tutorial test), so this
		// player is past it.
		GameDataManager.saveData.progress = 5;
		GameDataManager.Save();
		play.Do("wait 1", "TitleSceneManager.pushStartButton", "wait 3", "MainMenuSceneManager.pushToStageButton", "wait 3",
			"click stage1", "StageSceneManager.pushStarYesButton", "wait 5");
		Assert.Equal("GameScene", play.Scene);
		// Snapshot of the save before the battle, compared with the one taken after the result.
		SaveData before = Play.Reload();
		int money = before.money, daruma = before.stockDaruma, kamameshi = before.stockKamameshi, manju = before.stockYakimanju;
		// What the battle hands to the result as it fades out.
		int score = 0, stars = 0;
		int[] picked = new int[3];
		for (float t = 0; t < 200 && play.Scene == "GameScene"; t += 0.5f) {
			// Read on every half-second step while the fade runs, so the values kept are the last
			// ones before the scene turns to the result.
			if (FadeManager.Instance.isFading) {
				score = GameDataManager.score;
				// Example: killRate 90 with one damaged ship gives (90 - 20) / 20 = 3 stars.
				// killRate 10 with two damaged ships gives -30 / 20 = -1, clamped to 0.
				stars = Math.Clamp((int)(GameDataManager.killRate - 20 * GameDataManager.damagedShip) / 20, 0, 5);
				picked = new[] { GameDataManager.getDaruma, GameDataManager.getKamameshi, GameDataManager.getYakimanju };
			}
			// Items are tapped only while the battle is playing, not during the fade.
			if (G.isPlaying) foreach (Item item in Items) play.Do(Tap(item.gameObject));
			play.Do("wait 0.5");
		}
		Assert.Matches("txtLabel: (Victory!|All enemies down!)", play.Printed);
		play.Do("wait 10");
		Assert.Equal("ResultScene", play.Scene);
		Assert.True(score > 0);
		SaveData after = Play.Reload();
		Assert.Equal(stars, GameDataManager.saveStages[1].star);
		// Example: a score of 500 and 3 stars add 500 + 300 = 800 to the saved money.
		Assert.Equal(money + score + 100 * stars, after.money);
		// Each stock grows by exactly what the battle counted as picked of that kind.
		Assert.Equal(new[] { daruma, kamameshi, manju }.Zip(picked, (a, b) => a + b), new[] { after.stockDaruma, after.stockKamameshi, after.stockYakimanju });
		Assert.Empty(play.Errors);
	}

	/// <summary>
	/// With def 30 a third is 10. Power 40 gives 30, and 17.5 to 42.5 is 30 less or plus 12.5.
	/// Power 1 would give less than 1, so exactly 1. Rate 0 never hits, so 0. Each case runs once
	/// with a ship and once with an enemy as the target.
	/// </summary>
	[Theory]
	[InlineData("ship", 40f, 100f, 17.5f, 42.5f)]
	[InlineData("ship", 1f, 100f, 1f, 1f)]
	[InlineData("ship", 40f, 0f, 0f, 0f)]
	[InlineData("enemy", 40f, 100f, 17.5f, 42.5f)]
	[InlineData("enemy", 1f, 100f, 1f, 1f)]
	[InlineData("enemy", 40f, 0f, 0f, 0f)]
	public void AHitRollsAgainstTheRateAndDamageIsPowerLessAThirdOfDefenceAtLeastOne(string side, float power, float rate, float least, float most) {
		using var play = Battle();
		Until(play, () => E.enemys.Count > 0);
		play.Do("wait 0.2");
		GameObject enemy = Enemies[0], ship = Ships[0], target = side == "ship" ? ship : enemy;
		BaseUnit unit = target.GetComponent<BaseUnit>();
		// At 1000 hp the target survives every case, so the damage is read straight as 1000 - hp.
		unit.maxHp = unit.hp = 1000;
		unit.def = 30;
		Fire(play, side == "ship" ? enemy : ship, target, power, rate);
		Assert.InRange(1000 - unit.hp, least, most);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void AFleetSunkByEnemyFireIsGameOverAndTheSunkShipsAreStored() {
		using var play = new Play(withServer: false).ToTitle();
		// The three ships are saved behind an empty first slot.
		SaveUnit[] u = GameDataManager.saveUnits;
		GameDataManager.saveUnits = new[] { u[3], u[0], u[1], u[2], u[4] };
		GameDataManager.Save();
		GameDataManager.stageId = 1;
		Application.LoadLevel("GameScene");
		Until(play, () => G.isPlaying);
		// Three ships come out of five slots, so the empty first slot gives no ship.
		Assert.Equal(3, Ships.Length);
		foreach (GameObject ship in Ships) {
			// With 1 hp and a hit rate of 0, the ships miss everything and sink at the first hits,
			// so the battle ends in defeat.
			ship.GetComponent<BaseUnit>().hp = 1;
			ship.GetComponent<BaseUnit>().rate = 0;
		}
		Until(play, () => FadeManager.Instance.isFading, 100);
		Assert.Equal(1, GameDataManager.resultId);
		Assert.Equal(3, GameDataManager.damagedShip);
		Assert.Matches(@"txtLabel: (We are defeated\.\.\.|Retreat!)", play.Printed);
		Until(play, () => play.Scene == "ResultScene");
		Assert.Equal(0, GameDataManager.saveStages[1].star);
		Assert.NotEqual(2, GameDataManager.saveStages[1].battleFlag);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void ATappedEnemyBecomesTheShipsTarget() {
		using var play = Battle();
		Until(play, () => E.enemys.Count > 0 && Enemies[0].GetComponent<BaseUnit>().maxHp > 0);
		GameObject enemy = Enemies[0];
		// It lasts while the whole fleet turns on it.
		BaseUnit unit = enemy.GetComponent<BaseUnit>();
		unit.maxHp = unit.hp = 100000;
		Until(play, () => enemy.transform.position.y < 2.5f);
		play.Do(Tap(enemy), "wait 1");
		Assert.True(enemy.GetComponent<EnemyUnit>().isTarget);
		Until(play, () => Ships.All(s => s.GetComponent<PlayerUnit>().target == enemy.transform), 5);
		Assert.Empty(play.Errors);
	}

	[Theory]
	[InlineData(100, 0, "coin")]
	[InlineData(0, 100, "keepsake")]
	[InlineData(0, 0, null)]
	public void AKillDropsAnItemByItsRollAndATappedItemIsCounted(int itema, int itemb, string kind) {
		using var play = Battle();
		Until(play, () => E.enemys.Count > 0);
		play.Do("wait 0.2");
		GameObject enemy = Enemies[0];
		EnemyUnit unit = enemy.GetComponent<EnemyUnit>();
		// Rolls of 100/0, 0/100 and 0/0 make the kill drop a coin, a keepsake or nothing. With hp
		// 1, the one heavy shot from Fire is a kill.
		unit.unitData = new EnemyUnitData { hp = 1, itema = itema, itemb = itemb, getscore = 0 };
		Fire(play, Ships[0], enemy, 100000);
		Assert.True(unit.baseUnit.isDamaged);
		Item item = Items.FirstOrDefault();
		if (kind == null) {
			Assert.Null(item);
			return;
		}
		// Category 0 is checked for the coin and 1 for the keepsake.
		Assert.Equal(kind == "coin" ? 0 : 1, item.itemData.category);
		// Read before the tap, so the coin's getscore can be checked as the only change.
		int score = Play.Get<Score>().score;
		// The item grows to its full size in two seconds.
		play.Do("wait 2");
		play.Do(Tap(item.gameObject), "wait 1");
		Assert.True(item == null);
		Assert.True(item == null);
		// The destroyed item's itemData and name are still read here, to pick the expected score
		// or counter.
		if (kind == "coin") Assert.Equal(score + item.itemData.getscore, Play.Get<Score>().score);
		else Assert.Equal(1, item.name == "kamameshi" ? G.getKamameshi : item.name == "engidaruma" ? G.getDaruma : G.getYakimanju);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void EachSecretWeaponTakesEffectOnceFromItsStockAndTheBombsBlastEnds() {
		using var play = Battle();
		Until(play, () => G.isPlaying);
		foreach (GameObject s in Ships) s.GetComponent<BaseUnit>().hp = 10;
		// Repair is clicked twice, yet the expected hp counts one repair. For example, with maxHp
		// 100 a ship at 10 ends at 30, because the second click finds the stock spent.
		play.Do("click heal", "wait 0.5", "click heal", "wait 0.5");
		Assert.All(Ships, s => Assert.Equal(10 + s.GetComponent<BaseUnit>().maxHp / 5, s.GetComponent<BaseUnit>().hp));
		play.Do("click atk", "wait 1");
		Assert.All(Ships, s => Assert.Equal(6f, s.GetComponent<BaseUnit>().atkUp));
		play.Do("click dif", "wait 1");
		Assert.All(Ships, s => Assert.NotNull(s.transform.FindChild("difUpLabel")));
		play.Do("click plane", "wait 1");
		// Fighters add a fourth unit to the ship list, marked isPlane.
		Assert.Equal(4, Ships.Length);
		Assert.True(Ships[3].GetComponent<PlayerUnit>().isPlane);
		Until(play, () => E.enemys.Count > 0 && Enemies[0].GetComponent<BaseUnit>().maxHp > 0);
		GameObject enemy = Enemies[0];
		BaseUnit target = enemy.GetComponent<BaseUnit>();
		// At 100000 hp the enemy outlasts the fleet's fire. Once the fleet stops, hp is set to
		// 1000, so the bomb's 100 damage shows as 900.
		target.maxHp = target.hp = 100000;
		play.Do("click bomb");
		Assert.True(G.bombFlg);
		// The bomb alone hits the enemy: the fleet holds its fire.
		G.isPlaying = false;
		play.Do("wait 2.1");
		target.maxHp = target.hp = 1000;
		play.Do(Tap(enemy), "wait 0.5");
		Assert.False(G.bombFlg);
		Assert.Equal(900f, target.hp);
		// The blast ends with its animation: an enemy that sails into the spot later is not hit.
		BombAtack bomb = UnityEngine.Object.FindObjectOfType<BombAtack>();
		Vector3 spot = bomb.transform.position;
		// The enemy is first placed two units above the spot while the blast plays, then on the
		// spot once the bomb is gone; hp stays 900 both times.
		enemy.transform.position = spot + new Vector3(0f, 2f, 0f);
		play.Do("wait 1");
		Assert.True(bomb == null);
		enemy.transform.position = spot;
		play.Do("wait 0.5");
		Assert.Equal(900f, target.hp);
		// Every counter reads 0 after each weapon was used once.
		foreach (string w in new[] { "bomb", "heal", "atk", "dif", "plane" }) Assert.Equal("0", Count(w));
		G.isPlaying = true;
		play.Do("wait 11");
		// After "wait 11", every atkUp is back to 0, so the Attack Up boost wears off within that
		// time.
		Assert.All(Ships, s => Assert.Equal(0f, s.GetComponent<BaseUnit>().atkUp));
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void PauseStopsTheBattleResumeGoesOnAndQuitLeavesForTheMainMenu() {
		using var play = Battle();
		Until(play, () => G.isPlaying);
		play.Do("GameSceneManager.pushPauseButton");
		Assert.True(G.pauseDialog.activeSelf);
		// A timeScale of 0 also keeps the stub's frame loop from running FixedUpdate.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(G.isPlaying);
		play.Do("GameSceneManager.pushPauseCancelButton", "wait 0.5");
		Assert.True(G.isPlaying);
		Assert.False(G.pauseDialog.activeSelf);
		play.Do("back", "GameSceneManager.pushPauseOKButton", "wait 2");
		Assert.Equal("MainMenuScene", play.Scene);
		Assert.Empty(play.Errors);
	}

	// The tutorial by its own taps: the fleet sinks the boats by itself, the player marks the boss,
	// tries each secret weapon, and picks the items of the enemies that the fleet then sinks.
	[Fact]
	public void TheTutorialIsPlayedByItsTapsToProgress5AndTheMainMenu() {
		using var play = Battle(0);
		var t = Play.Get<TutorialManager>();
		// Box pushes the message box, waits, and returns what Do printed for that step, so the
		// next message can be checked.
		string Box() => play.Do("TutorialManager.pushTutoMessageBox", "wait 1");
		Assert.Contains("tutMessageLabel: Welcome to training.", play.Printed);
		Box();
		Assert.Contains("tutMessageLabel: Enemy boats ahead!", Box());
		// The fleet is left to sink the boats until message 3 and its tap hint are up, for up to
		// about 600 polls.
		Until(play, () => t.tutoTxtNum == 3 && t.tap.activeSelf, 60);
		Assert.Contains("tutMessageLabel: Good. More enemies are coming. Tap an enemy to mark it.", play.Printed);
		// Single also asserts that exactly one enemy has clearflag 1; that one is tapped and
		// marked.
		GameObject boss = Enemies.Single(e => e.GetComponent<EnemyUnit>().enemyData.clearflag == 1);
		string marked = play.Do(Tap(boss), "wait 1") + Box();
		Assert.Contains("tutMessageLabel: Target marked. All ships focus on it.", marked);
		// Once the boss is marked, the tap prompt is not shown again.
		Assert.DoesNotContain("Tap an enemy", marked);
		Assert.Contains("tutMessageLabel: Time is stopped. Here are the secret weapons.", Box());
		Assert.Contains("tutMessageLabel: Tap the Bomb button.", Box());
		Assert.Contains("tutMessageLabel: Now tap the marked enemy.", play.Do("click bomb", "wait 1"));
		Assert.Contains("tutMessageLabel: Direct hit!", play.Do(Tap(t.bombTarget), "wait 1"));
		Assert.Contains("tutMessageLabel: Tap the Repair button.", Box());
		Assert.Contains("tutMessageLabel: Repair fixes every ship.", play.Do("click heal", "wait 1"));
		Assert.Contains("tutMessageLabel: Tap the Attack Up button.", Box());
		play.Do("click atk", "wait 1");
		Box();
		Assert.Contains("tutMessageLabel: Tap the Defence Up button.", Box());
		play.Do("click dif", "wait 1");
		Box();
		Assert.Contains("tutMessageLabel: Tap the Fighters button.", Box());
		Assert.Contains("tutMessageLabel: Fighters join the battle.", play.Do("click plane", "wait 1"));
		Box();
		Assert.Contains("tutMessageLabel: Sink the enemies and tap the items they drop.", Box());
		// On each poll, every item present is tapped, until the collection message has been
		// printed.
		Until(play, () => {
			foreach (Item item in Items) play.Do(Tap(item.gameObject));
			return play.Printed.Contains("tutMessageLabel: Items collected!");
		}, 60);
		play.Do("wait 1");
		Assert.Contains("tutMessageLabel: Training complete.", Box());
		Assert.Contains("tutMessageLabel: Good luck Commander.", Box());
		string shown = Box();
		Assert.Contains("Social: achievement ACHIEVEMENT_ID_PLACEHOLDER_04 at 100%", shown);
		Until(play, () => play.Scene == "MainMenuScene");
		play.Do("wait 2");
		// The saved progress is 5, the value the first test sets to play past the tutorial.
		Assert.Equal(5, Play.Reload().progress);
		Assert.Contains("messageLabel: Training is over. Well done.", play.Printed);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void AShotTakesTheSmokeNamedAfterItsBulletPrefab() {
		using var play = Battle();
		Until(play, () => G.bullets.Count > 0);
		// Every bullet recorded so far holds the very object bulletPrefabs[0] as its smoke prefab.
		Assert.All(G.bullets.Values, b => Assert.Same(G.bulletPrefabs[0], b.smokePrefab));
	}
}
