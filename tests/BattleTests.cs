using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle (GameScene) and its tutorial. Prefab placeholders carry no tag or layer, so the rule
// tests give hit objects the tag, layer and collider that the code asks for.
public class BattleTests {
	static Play Battle(int stage = 1) {
		var play = new Play(withServer: false).ToTitle();
		GameDataManager.stageId = stage;
		Application.LoadLevel("GameScene");
		play.Do("wait 1");
		return play;
	}

	static void Until(Play play, Func<bool> done, float seconds = 40) {
		for (float t = 0; t < seconds && !done(); t += 0.1f) play.Do("wait 0.1");
		Assert.True(done());
	}

	static GameSceneManager G => Play.Get<GameSceneManager>();
	static Emitter E => Play.Get<Emitter>();
	static GameObject[] Ships => G.units.Cast<GameObject>().ToArray();
	static GameObject[] Enemies => E.enemys.Cast<GameObject>().ToArray();

	// A shell of the given layer, registered as the code registers fired bullets, out of reach of the scene.
	static Collider2D Shell(string layer, float power, float rate) {
		var go = new GameObject("shell") { layer = LayerMask.NameToLayer(layer) };
		go.transform.position = new Vector3(50, 50, 0);
		go.AddComponent<Rigidbody2D>();
		var c = go.AddComponent<BoxCollider2D>();
		var b = go.AddComponent<Bullet>();
		b.speed = 0; b.smokeFlag = false; b.power = power; b.rate = rate; b.gManager = G;
		G.bullets.Add(go.GetInstanceID(), b);
		return c;
	}

	static void Hit(GameObject target, string layer, float power, float rate = 100) =>
		target.SendMessage("OnTriggerEnter2D", Shell(layer, power, rate));

	// Puts a tapped object where nothing else is and gives it a collider (and the tag the code checks).
	static GameObject Place(GameObject go, float x, float y, string tag = null, string layer = null) {
		go.transform.position = new Vector3(x, y, go.transform.position.z);
		if (tag == null && layer == null) return go;
		go.AddComponent<BoxCollider2D>();
		if (tag != null) go.tag = tag;
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	static string Tap(GameObject go) {
		Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
		return "tap " + s.x + " " + s.y;
	}

	static string Count(string weapon) => GameObject.Find(weapon).transform.FindChild("count").FindChild("Count").GetComponent<UILabel>().text;

	[Fact]
	public void ABattlePlacesTheShipsFightsAndEndsInTheResult() {
		using var play = Battle();
		play.Do("wait 4");
		Assert.Contains("txtLabel: Stage 1. All ships advance!", play.Printed);
		Assert.Contains("name1: Tone", play.Printed);
		Assert.True(G.isPlaying);
		Until(play, () => E.enemys.Count > 0 && G.bullets.Count > 0);
		string shown = play.Do("GameSceneManager.GameClear", "wait 1", "wait 5");
		Assert.Matches("txtLabel: (Victory!|All enemies down!)", shown);
		Assert.Equal("ResultScene", play.Scene);
		Assert.Equal(2, GameDataManager.saveStages[1].battleFlag);
		Assert.Empty(play.Errors);
	}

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
		play.Do("wait 1");
		GameObject target = side == "ship" ? Ships[0] : Enemies[0];
		BaseUnit unit = target.GetComponent<BaseUnit>();
		unit.maxHp = unit.hp = 1000;
		unit.def = 30;
		Hit(target, side == "ship" ? "Bullet(Enemy)" : "Bullet(Player)", power, rate);
		play.Do("wait 0.2");
		float lost = 1000 - unit.hp;
		Assert.InRange(lost, least, most);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void LosingTheLastShipIsGameOverAndTheSunkShipsAreStored() {
		using var play = Battle();
		Until(play, () => G.isPlaying);
		foreach (GameObject ship in Ships) Hit(ship, "Bullet(Enemy)", 100000);
		Until(play, () => FadeManager.Instance.isFading);
		Assert.Equal(1, GameDataManager.resultId);
		Assert.Equal(3, GameDataManager.damagedShip);
		Assert.Matches(@"txtLabel: (We are defeated\.\.\.|Retreat!)", play.Printed);
		Until(play, () => play.Scene == "ResultScene");
		Assert.Equal(0, GameDataManager.saveStages[1].star);
		Assert.NotEqual(2, GameDataManager.saveStages[1].battleFlag);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void KillingTheLastEnemyClearsWithTheKillRateAndScoreStored() {
		using var play = Battle();
		Until(play, () => E.lastEnemyFlag);
		int scores = Enemies.Sum(e => e.GetComponent<EnemyUnit>().unitData.getscore);
		foreach (GameObject enemy in Enemies) {
			enemy.GetComponent<EnemyUnit>().unitData.itema = enemy.GetComponent<EnemyUnit>().unitData.itemb = 0;
			Hit(enemy, "Bullet(Player)", 100000);
		}
		Assert.Equal(5, E.killCount);
		Until(play, () => FadeManager.Instance.isFading);
		Assert.Equal(0, GameDataManager.resultId);
		Assert.Equal(100f, GameDataManager.killRate);
		Assert.Equal(scores, GameDataManager.score);
		Until(play, () => play.Scene == "ResultScene");
		Assert.Equal(5, GameDataManager.saveStages[1].star);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void ATappedEnemyBecomesTheShipsTarget() {
		using var play = Battle();
		Until(play, () => E.enemys.Count > 1);
		GameObject enemy = Place(Enemies[1], 1, 1, "Enemy");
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
		play.Do("wait 1");
		GameObject enemy = Place(Enemies[0], 1, 1);
		EnemyUnit unit = enemy.GetComponent<EnemyUnit>();
		unit.unitData = new EnemyUnitData { hp = 1, itema = itema, itemb = itemb, getscore = 0 };
		unit.baseUnit.hp = 1;
		Place(Ships[0], -1, -2, null, "cPlayer");
		Hit(enemy, "Bullet(Player)", 100);
		play.Do("wait 0.5");
		Item item = enemy.GetComponentsInChildren<Item>().FirstOrDefault();
		if (kind == null) {
			Assert.Null(item);
			return;
		}
		Assert.Equal(kind == "coin" ? 0 : 1, item.itemData.category);
		int score = Play.Get<Score>().score;
		play.Do(Tap(Place(item.gameObject, 1, 1.2f, "Item")), "wait 1");
		Assert.True(item == null);
		if (kind == "coin") Assert.Equal(score + item.itemData.getscore, Play.Get<Score>().score);
		else Assert.Equal(1, item.name == "kamameshi" ? G.getKamameshi : item.name == "engidaruma" ? G.getDaruma : G.getYakimanju);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void EachSecretWeaponTakesEffectOnceFromItsStock() {
		using var play = Battle();
		Until(play, () => E.enemys.Count > 0);
		play.Do("wait 1");
		foreach (GameObject s in Ships) s.GetComponent<BaseUnit>().hp = 10;
		play.Do("click heal", "wait 0.5", "click heal", "wait 0.5");
		Assert.All(Ships, s => Assert.Equal(10 + s.GetComponent<BaseUnit>().maxHp / 5, s.GetComponent<BaseUnit>().hp));
		play.Do("click atk", "wait 1");
		Assert.All(Ships, s => Assert.Equal(6f, s.GetComponent<BaseUnit>().atkUp));
		play.Do("click dif", "wait 1");
		Assert.All(Ships, s => Assert.NotNull(s.transform.FindChild("difUpLabel")));
		play.Do("click plane", "wait 1");
		Assert.Equal(4, Ships.Length);
		Assert.True(Ships[3].GetComponent<PlayerUnit>().isPlane);
		GameObject enemy = Place(Enemies[0], 1, 1, "Enemy");
		BaseUnit target = enemy.GetComponent<BaseUnit>();
		target.maxHp = target.hp = 1000;
		G.bombAtack.transform.position = new Vector3(100, 100, 0);
		G.bombAtack.AddComponent<BoxCollider2D>();
		G.bombAtack.AddComponent<BombAtack>();
		play.Do("click bomb");
		Assert.True(G.bombFlg);
		play.Do(Tap(enemy), "wait 0.5");
		Assert.False(G.bombFlg);
		Assert.Equal(900f, target.hp);
		foreach (string w in new[] { "bomb", "heal", "atk", "dif", "plane" }) Assert.Equal("0", Count(w));
		play.Do("wait 11");
		Assert.All(Ships, s => Assert.Equal(0f, s.GetComponent<BaseUnit>().atkUp));
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void PauseStopsTheBattleResumeGoesOnAndQuitLeavesForTheMainMenu() {
		using var play = Battle();
		Until(play, () => G.isPlaying);
		play.Do("GameSceneManager.pushPauseButton");
		Assert.True(G.pauseDialog.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(G.isPlaying);
		play.Do("GameSceneManager.pushPauseCancelButton", "wait 0.5");
		Assert.True(G.isPlaying);
		Assert.False(G.pauseDialog.activeSelf);
		play.Do("back", "GameSceneManager.pushPauseOKButton", "wait 2");
		Assert.Equal("MainMenuScene", play.Scene);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void TheTutorialWalksItsStepsSavesProgress5AndReturnsToTheMainMenu() {
		using var play = Battle(0);
		var t = Play.Get<TutorialManager>();
		string Box() => play.Do("TutorialManager.pushTutoMessageBox", "wait 0.3");
		Assert.True(G.isTutorial);
		Assert.Contains("tutMessageLabel: Welcome to training.", play.Printed);
		Box();
		Assert.Contains("tutMessageLabel: Enemy boats ahead!", Box());
		Until(play, () => E.enemys.Count == 2);
		foreach (GameObject enemy in Enemies) Hit(enemy, "Bullet(Player)", 100000);
		Until(play, () => E.enemys.Count > 0 && t.tutoTxtNum == 3);
		Assert.Contains("tutMessageLabel: Good. More enemies are coming.", play.Printed);
		GameObject boss = Place(Enemies[0], 1, 1, "Enemy");
		Assert.Equal(1, boss.GetComponent<EnemyUnit>().enemyData.clearflag);
		Assert.Contains("tutMessageLabel: Target marked. All ships focus on it.", play.Do(Tap(boss), "wait 0.3"));
		Box();
		Assert.Contains("tutMessageLabel: Time is stopped. Here are the secret weapons.", Box());
		Assert.Contains("tutMessageLabel: Tap the Bomb button.", Box());
		Assert.Contains("tutMessageLabel: Now tap the marked enemy.", play.Do("click bomb", "wait 0.3"));
		Assert.Contains("tutMessageLabel: Direct hit!", play.Do(Tap(t.bombTarget), "wait 0.3"));
		Assert.Contains("tutMessageLabel: Tap the Repair button.", Box());
		Assert.Contains("tutMessageLabel: Repair fixes every ship.", play.Do("click heal", "wait 0.3"));
		Assert.Contains("tutMessageLabel: Tap the Attack Up button.", Box());
		play.Do("click atk", "wait 0.3");
		Box();
		Assert.Contains("tutMessageLabel: Tap the Defence Up button.", Box());
		play.Do("click dif", "wait 0.3");
		Box();
		Assert.Contains("tutMessageLabel: Tap the Fighters button.", Box());
		Assert.Contains("tutMessageLabel: Fighters join the battle.", play.Do("click plane", "wait 0.3"));
		Box();
		Assert.Contains("tutMessageLabel: Sink the enemies and tap the items they drop.", Box());
		Place(Ships[0], 0, -2, null, "cPlayer");
		GameObject[] sunk = Enemies.Where(e => e != boss).Take(3).ToArray();
		for (int i = 0; i < 3; i++) {
			Place(sunk[i], i - 2.5f, 1);
			Hit(sunk[i], "Bullet(Player)", 100000);
		}
		play.Do("wait 0.5");
		foreach (GameObject enemy in sunk) play.Do(Tap(Place(enemy.GetComponentInChildren<Item>().gameObject, enemy.transform.position.x, 1.2f, "Item")), "wait 0.5");
		play.Do("wait 1");
		Assert.Contains("tutMessageLabel: Items collected!", play.Printed);
		Box();
		Assert.Contains("tutMessageLabel: Good luck Commander.", Box());
		Box();
		Until(play, () => play.Scene == "MainMenuScene");
		Assert.Equal(5, GameDataManager.saveData.progress);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void AShotTakesTheSmokeNamedAfterItsBulletPrefab() {
		using var play = Battle();
		var unit = Ships[0].GetComponent<BaseUnit>();
		var smoke = new GameObject(unit.bullet.name + "_smoke");
		G.bulletPrefabs = new[] { new GameObject("other_smoke"), smoke };
		var before = G.bullets.Keys.ToList();
		unit.Shot(unit.transform);
		play.Do("wait 0.02");
		Assert.Contains(G.bullets, b => !before.Contains(b.Key) && b.Value.smokePrefab == smoke);
	}
}
