using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes {
	public static void Register() {
		EngineHost.RegisterScene("SplashScene", BuildSplash);
		EngineHost.RegisterScene("TitleScene", BuildTitle);
		EngineHost.RegisterScene("OkotowariScene", () => Simple<OkotowariSceneManager>());
		EngineHost.RegisterScene("OpeningScene1", () => Simple<Opning1SceneManager>());
		EngineHost.RegisterScene("OpeningScene2", () => Simple<Opening2SceneManager>());
		EngineHost.RegisterScene("MainMenuScene", () => { Simple<MainMenuSceneManager>().loading = Hidden("loading"); Add<OptionManager>("OptionManager").loading = Hidden("optionLoading"); });
		EngineHost.RegisterScene("StageScene", BuildStage);
		EngineHost.RegisterScene("GameScene", BuildGame);
		EngineHost.RegisterScene("ResultScene", () => { Simple<ResultSceneManager>().gameObject.AddComponent<AudioSource>(); Add<SNSShare>("SNSShare"); });
		EngineHost.RegisterScene("CustomizeScene", BuildCustomize);
		EngineHost.RegisterScene("Ending1Scene", () => Simple<EndingSceneManager>());
		EngineHost.RegisterScene("Ending2Scene", () => Simple<Ending2SceneManager>());
		EngineHost.RegisterScene("Ending3Scene", BuildEnding3);
		EngineHost.RegisterScene("Ending4Scene", () => Simple<Ending4SceneManager>());
		EngineHost.RegisterScene("KamcordTest", () => { Simple<MovieTestManager>(); Add<Kamcord>("Kamcord"); });
		EngineHost.RegisterScene("SandBox", BuildSandBox);
		// The battle's prefabs under Resources: ships, fighters and enemies.
		EngineHost.RegisterPrefab("Prefabs/Player/", go => Unit<PlayerUnit>(go, "cPlayer", "Bullet(Player)"));
		EngineHost.RegisterPrefab("Prefabs/Player/Unit_9", go => Unit<PlayerUnit>(go, "Plane", "Bullet(Player)").isPlane = true);
		EngineHost.RegisterPrefab("Prefabs/Enemy/", go => {
			Unit<EnemyUnit>(go, "Default", "Bullet(Enemy)");
			go.tag = "Enemy";
			go.GetComponent<EnemyUnit>().isTank = go.name == "Unit_tank";
		});
	}

	// An animated effect: its clip's end reaches the component T, which ends the effect.
	static GameObject Effect<T>(GameObject go) where T : Component {
		go.AddComponent<T>();
		go.AddComponent<Animator>().clipLength = 1f;
		return go;
	}

	// A unit: its layer, its explosions, a body and a collider, and its bullet prefab on the side's bullet layer.
	static Bullet Unit<T>(GameObject go, string layer, string bulletLayer) where T : Component {
		go.layer = LayerMask.NameToLayer(layer);
		Body(go, 0.4f, 0.6f);
		var bullet = Body(Obj("bullet"), 0.1f, 0.1f);
		bullet.layer = LayerMask.NameToLayer(bulletLayer);
		var unit = go.AddComponent<BaseUnit>();
		unit.bullet = bullet;
		unit.explosion = Effect<Explosion>(Obj("explosion"));
		unit.explosionS = Effect<Explosion>(Obj("explosionS"));
		unit.explosionSS = Effect<Explosion>(Obj("explosionSS"));
		go.AddComponent<T>();
		return bullet.AddComponent<Bullet>();
	}

	// Places on the screen (640 x 1136; the battle camera shows world y -3 to 3 and x -1.69 to 1.69).
	static GameObject Slots(string name, params (string name, float x, float y)[] slots) {
		var go = Obj(name);
		foreach (var s in slots) Obj(s.name, go).transform.localPosition = new Vector3(s.x, s.y, 0f);
		return go;
	}

	// A body and a box collider of that size.
	static GameObject Body(GameObject go, float width, float height) {
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go;
	}

	// What a tap finds by its tag, with a body and a collider.
	static GameObject Tapped(GameObject go, string tag, float size) {
		go.tag = tag;
		return Body(go, size, size);
	}

	static GameObject Obj(string name, GameObject parent = null) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component {
		return Obj(name, parent).AddComponent<T>();
	}

	static GameObject Children(string name, GameObject parent, params string[] names) {
		var go = Obj(name, parent);
		foreach (var n in names) Obj(n, go);
		return go;
	}

	static GameObject Under(string name, string parentName, GameObject root) {
		return Obj(name, Obj(parentName, root));
	}

	static UIButton Button(string name, GameObject parent, EventDelegate onClick) {
		var b = Add<UIButton>(name, parent);
		b.onClick.Add(onClick);
		return b;
	}

	static Camera Common() {
		var cam = Add<Camera>("Main Camera");
		cam.gameObject.tag = "MainCamera";
		Add<TapParticle>("TapParticle");
		return cam;
	}

	static void Keep(Component c) {
		UnityEngine.Object.DontDestroyOnLoad(c.gameObject);
	}

	// What the scene holds hidden until the code shows it.
	static GameObject Hidden(string name) {
		var go = Obj(name);
		go.SetActive(false);
		return go;
	}

	static T Simple<T>() where T : Component {
		Common();
		return Add<T>(typeof(T).Name);
	}

	static GameObject Prefab<T>(string name, GameObject holder, int group) where T : UITweener {
		var go = Obj(name, holder);
		go.AddComponent<T>().tweenGroup = group;
		return go;
	}

	// Splash: the kept singletons, and the splash image whose fade ends in tweenEnd.
	static void BuildSplash() {
		var m = Simple<SplashSceneManager>();
		var img = Obj("splashImage");
		var fade = img.AddComponent<TweenAlpha>();
		fade.duration = 3f;
		fade.SetOnFinished(new EventDelegate(m, "tweenEnd"));
		m.splashImage = img;
		m.loadingDialog = Hidden("loadingDialog");
		Keep(Add<Garvevik.MuteModeListener>("MuteModeListener"));
		var sound = Add<SoundManager>("SoundManager");
		sound.BGMList = new List<AudioClip>();
		foreach (var bgm in new[] { "bgm_gunma_00", "bgm_gunma_01", "bgm_gunma_02", "bgm_gunma_staffroll" })
			sound.BGMList.Add(new AudioClip { name = bgm });
		Add<GameDataManager>("GameDataManager");
		Add<FadeManager>("FadeManager");
		Add<ServerAPI>("ServerAPI");
		Add<AchieveAndRankManager>("AchieveAndRankManager");
		Add<MovieManager>("MovieManager");
		Add<OmoteManager>("OmoteManager");
		Keep(Add<OmotePlugin>("OmotePlugin"));
		Keep(Add<Kamcord>("Kamcord"));
	}

	// SandBox: the animations that "play once" shows, hidden until then.
	static void BuildSandBox() {
		var m = Simple<animations>();
		m.anims = new[] { Obj("anim1"), Obj("anim2") };
		foreach (var a in m.anims) a.SetActive(false);
	}

	// Title: the title manager, the save-transfer dialogs and the debug panel; the loading overlay and the dialogs start hidden.
	static void BuildTitle() {
		Simple<TitleSceneManager>().loading = Hidden("loading");
		var h = Add<HikitugiManager>("HikitugiManager");
		h.hikitsugiDialog = Hidden("hikitsugiDialog");
		h.hikitsugiInputDialog1 = Hidden("hikitsugiInputDialog1");
		h.hikitsugiInputDialog2 = Hidden("hikitsugiInputDialog2");
		h.hikitsugiSendDialog1 = Hidden("hikitsugiSendDialog1");
		h.hikitsugiSendDialog2 = Hidden("hikitsugiSendDialog2");
		Add<debug>("debug");
		Add<SNSShare>("SNSShare");
	}

	// Staff roll: the title picture fades in and its tween ends in endTitleTween, which starts the scroll.
	static void BuildEnding3() {
		var m = Simple<Ending3SceneManager>();
		m.titleImg = Obj("titleImg");
		var fade = m.titleImg.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.duration = 2f;
		fade.SetOnFinished(new EventDelegate(m, "endTitleTween"));
	}

	// Stage map: buttons stage0..stage19 under the manager's stages object.
	static void BuildStage() {
		var m = Simple<StageSceneManager>();
		m.stages = Obj("stages", Obj("scrollView"));
		m.scrollView = m.stages.transform.parent.gameObject;
		for (int i = 0; i < 20; i++) {
			Button("stage" + i, m.stages, new EventDelegate(m, "pushStageIcon")).gameObject.AddComponent<ButtonPress>();
		}
	}

	// Battle: managers, named folders, ship slots, caption prefabs and the five secret weapons.
	static void BuildGame() {
		Common().orthographicSize = 3f;
		var ui = Obj("UI Root");
		Add<Camera>("Camera", ui);
		Obj("CaptionPosition", ui);
		Obj("tmp");
		Obj("bullets");
		var bg = Add<Backgrounds>("BackGrounds");
		var m = Add<GameSceneManager>("GameSceneManager");
		m.gameObject.AddComponent<AudioSource>();
		m.bg_lands = bg.gameObject;
		// The fleet sits low, fighters take off from below the screen, enemies enter from the top.
		m.shipPositions = Slots("shipPositions", ("ship_positon_top", 0f, -1.1f), ("ship_positon_left_middle", -0.7f, -1.45f),
			("ship_positon_right_middle", 0.7f, -1.45f), ("ship_positon_left_back", -1.1f, -1.85f), ("ship_position_right_back", 1.1f, -1.85f));
		m.planePositions = Slots("planePositions", ("plane0", -0.8f, -3.2f), ("plane1", 0.8f, -3.2f));
		m.unitNameLabels = Children("unitNameLabels", ui, "name1", "name2", "name3", "name4", "name5");
		var prefabs = Obj("prefabs");
		prefabs.SetActive(false);
		m.startCaptionPref = Obj("startCaption", prefabs);
		Obj("StartCaptionC", m.startCaptionPref).AddComponent<UISprite>();
		Prefab<TweenScale>("Label", m.startCaptionPref, 0);
		m.clearCaptionPref = Prefab<TweenScale>("clearCaption", prefabs, 1);
		m.failCaptionPref = Prefab<TweenAlpha>("failCaption", prefabs, 1);
		// Drops are picked by name from the item tables (sp_table images); a tap finds them by tag.
		m.itemA = System.Array.ConvertAll(new[] { "coin_gold", "coin_silver", "coin_bronze" }, n => Tapped(Obj(n, prefabs), "Item", 0.3f));
		m.itemB = System.Array.ConvertAll(new[] { "engidaruma", "kamameshi", "yakimanju" }, n => Tapped(Obj(n, prefabs), "Item", 0.3f));
		foreach (var item in m.itemA.Concat(m.itemB)) item.AddComponent<Item>();
		// A shot's smoke is found by its bullet prefab's name.
		m.bulletPrefabs = new[] { Obj("bullet_smoke", prefabs) };
		m.bulletPrefabs[0].AddComponent<BulletSmoke>();
		m.bombAtack = Obj("bombAtack", prefabs);
		m.bombAtack.AddComponent<CircleCollider2D>().radius = 0.5f;
		Effect<AnimationManager>(m.bombAtack).AddComponent<BombAtack>();
		var x = new[] { -1.4f, -1f, -0.6f, -0.2f, 0.2f, 0.6f, 1f, 1.4f };
		var emitter = Add<Emitter>("Emitter");
		// Enemies wait for their turn parked above the screen.
		emitter.preenemy = Obj("preenemy").transform;
		emitter.preenemy.position = new Vector3(0f, 10f, 0f);
		emitter.enemyPositions = Slots("enemyPositions", x.Select((v, i) => ("enemyPosition" + i, v, 3.3f))
			.Append(("enemyPositionTankL", -1.9f, 3.3f)).Append(("enemyPositionTankR", 1.9f, 3.3f)).ToArray());
		// Enemies that leave the screen leave this area; it lies behind everything that a tap may find.
		var area = Add<BoxCollider2D>("DestroyArea");
		area.size = new Vector2(4.4f, 7.6f);
		area.transform.position = new Vector3(0f, 0.2f, 10f);
		area.gameObject.AddComponent<DestroyArea>();
		Add<BGObjEmitter>("BGObjEmitter");
		var op = Add<OperatingManager>("OperatingManager");
		// The operator box's slide ends in tweenEnd, which lets the next message in.
		op.messageParent = Obj("messageParent", ui);
		op.messageParent.AddComponent<TweenPosition>().SetOnFinished(new EventDelegate(op, "tweenEnd"));
		Add<GameSceneGUIManager>("GameSceneGUIManager");
		Add<Score>("Score");
		var t = Add<TutorialManager>("TutorialManager");
		m.weapons = Obj("weapons", ui);
		t.buttonParent = Obj("buttonParent", m.weapons);
		t.buttonParent.AddComponent<ScrollToUIWrapContent>();
		var items = new GameObject[5];
		string[] kinds = { "bomb", "heal", "atk", "dif", "plane" };
		string[] clicks = { "clickBomb", "clickHeal", "clickAtk", "clickDif", "clickPlane" };
		for (int i = 0; i < 5; i++) {
			var s = Add<SecretItem>(kinds[i], t.buttonParent);
			s.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(s, clicks[i]));
			items[i] = s.gameObject;
		}
		t.bombButton = items[0];
		t.healButton = items[1];
		t.atkButton = items[2];
		t.difButton = items[3];
		t.planeButton = items[4];
		// The tutorial's bomb lands only on a collider named BombTarget.
		t.bombTarget = Add<BoxCollider2D>("BombTarget").gameObject;
		// The pointer shows only when a step points at something; it finds the UI camera two levels up.
		t.tap = Obj("tap", Obj("tutorialPanel", ui));
		t.tap.SetActive(false);
	}

	// Customize: the scene manager, one object per menu with its manager, the option dialog.
	static void BuildCustomize() {
		var m = Simple<CustomizeSceneManager>();
		m.gameObject.AddComponent<AudioSource>();
		m.StartMenu = Add<StartMenuManager>("StartMenu").gameObject;
		var ships = Add<ShipMenuManager>("ShipMenu");
		m.ShipMenu = ships.gameObject;
		ships.shipButtons = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			ships.shipButtons[i] = Button("ship" + (i + 1), m.ShipMenu, new EventDelegate(ships, "pushShipButton" + (i + 1))).gameObject;
		}
		var edit = Add<EditShipMenuManager>("EditShipMenu");
		m.EditShipMenu = edit.gameObject;
		edit.remodelButtonLabel = Under("remodelButtonLabel", "remodelButton", m.EditShipMenu);
		edit.SellButtonLabel = Under("SellButtonLabel", "SellButton", m.EditShipMenu);
		edit.powerUpDialogOkButtonLabel = Under("powerUpDialogOkButtonLabel", "powerUpDialogOkButton", m.EditShipMenu);
		// The dialogs and item captions that the back key closes start hidden; both managers share the captions.
		m.Dialog2 = Hidden("Dialog2");
		edit.powerUpDialog = Hidden("powerUpDialog");
		m.GetItemCaptionPanelDaruma = edit.GetItemCaptionPanelDaruma = Hidden("GetItemCaptionPanelDaruma");
		m.GetItemCaptionPanelKamameshi = edit.GetItemCaptionPanelKamameshi = Hidden("GetItemCaptionPanelKamameshi");
		m.GetItemCaptionPanelManju = edit.GetItemCaptionPanelManju = Hidden("GetItemCaptionPanelManju");
		m.RemodelMenu = Add<RemodelMenuManager>("RemodelMenu").gameObject;
		m.NewShipMenu = Add<NewShipMenuManager>("NewShipMenu").gameObject;
		var buy = Add<NewShipBuyMenuManager>("NewShipBuyMenu");
		m.NewShipBuyMenu = buy.gameObject;
		buy.buyButton = Button("buyButton", m.NewShipBuyMenu, new EventDelegate(() => buy.pushBuyButton(0))).gameObject;
		m.SecretWeaponMenu = Add<SecretWeaponMenuManager>("SecretWeaponMenu").gameObject;
		var weapon = Add<UpdateWeaponMenuManager>("UpdateWeaponMenu");
		m.UpdateWeaponMenu = weapon.gameObject;
		weapon.buttonLabel = Under("buttonLabel", "button", m.UpdateWeaponMenu);
		weapon.button = weapon.buttonLabel.transform.parent.gameObject;
		Add<OptionManager>("OptionManager").loading = Hidden("loading");
	}
}
