/*
 * Drives the dock scene through the test harness's Play object and checks both the text the scene
 * prints and the save read back from storage afterwards. Dock writes a save with the chosen money,
 * item stocks and ships, loads the scene and waits a second. Tap sends each command followed by a
 * one-second wait and joins what was printed. Saved and SavedUnitIds reload the save before
 * returning it, so assertions see what the scene wrote and not only what it holds in memory.
 * Manager's currentMenu tells which menu is open after each step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The dock (CustomizeScene): build, power up, sell and remodel ships, upgrade secret weapons.
public class CustomizeTests {
	// Opens the dock, explanation seen, with this save: money, each item stock, ships by unit id in slots 0.. (each a name of its class).
	static Play Dock(int money = 1000000, int items = 50, params int[] unitIds) {
		// The game is brought to the title first, so the values set below replace the save the
		// title start produced before the dock scene loads.
		var play = new Play(withServer: false).ToTitle();
		var d = GameDataManager.saveData;
		d.money = money;
		d.stockYakimanju = d.stockKamameshi = d.stockDaruma = items;
		// A flag of 1 skips the first-visit explanation, so the dock opens on the start menu,
		// currentMenu 1.
		d.customizeFlag = 1;
		// With no ships given, the fleet is one class-3 ship and two class-6 ships.
		if (unitIds.Length == 0) unitIds = new[] { 3, 6, 6 };
		// Base name id for each unit id; slot i adds i, so ships of one class get different name
		// ids. The default 3, 6, 6 gives 6+0=6, 11+1=12 and 11+2=13.
		int[] names = { 0, 0, 0, 6, 6, 6, 11, 11, 11 };
		// There are always five slots; slots past the given ships are empty and hold -1 in id,
		// unitId and unitNameId.
		GameDataManager.saveUnits = Enumerable.Range(0, 5).Select(i => i < unitIds.Length
			? new SaveUnit { id = i, unitId = unitIds[i], unitNameId = names[unitIds[i]] + i }
			: new SaveUnit { id = -1, unitId = -1, unitNameId = -1 }).ToArray();
		// Written before the load so storage matches memory; Saved and SavedUnitIds later reload
		// from storage.
		GameDataManager.Save();
		Application.LoadLevel("CustomizeScene");
		// One second lets the scene start and print its first text.
		play.Do("wait 1");
		return play;
	}

	// Taps as a player does, past the dock's half-second guard between buttons.
	static string Tap(Play play, params string[] commands) =>
		string.Concat(commands.Select(c => play.Do(c, "wait 1")));

	/// <summary>
	/// Menu numbers seen in these tests: 1 start menu, 2 ship list, 3 a ship's edit menu, 6 build
	/// menu, 7 secret weapon menu, 9 a class's buy menu.
	/// </summary>
	static CustomizeSceneManager Manager() => Play.Get<CustomizeSceneManager>();

	// Reads the save back as the next start would.
	static SaveData Saved() {
		GameDataManager.getSaveData();
		return GameDataManager.saveData;
	}

	static int[] SavedUnitIds() {
		GameDataManager.getSaveData();
		// An empty slot reads as -1 whatever its unitId holds, so results compare by class and
		// position only.
		return GameDataManager.saveUnits.Select(u => u.id == -1 ? -1 : u.unitId).ToArray();
	}

	[Fact]
	public void FirstVisitRunsTheExplanationSavesTheFlagAndLaterVisitsOpenTheStartMenu() {
		// No Dock here, so the save keeps customizeFlag 0 and the scene opens on the explanation.
		using var play = new Play(withServer: false).ToTitle();
		Application.LoadLevel("CustomizeScene");
		// Two message taps page to the last page, which stores the flag and opens the start menu.
		string shown = play.Do("wait 1") + Tap(play, "CustomizeSceneManager.pushMessageWindow", "CustomizeSceneManager.pushMessageWindow");
		Assert.Contains("messageLabel: This is the dock.", shown);
		Assert.Contains("messageLabel: Come back often.", shown);
		Assert.Equal(1, Manager().currentMenu);
		Assert.Equal(1, Saved().customizeFlag);

		// A later visit prints one of two greetings, so the pattern accepts either.
		Application.LoadLevel("CustomizeScene");
		shown = play.Do("wait 1");
		Assert.Equal(1, Manager().currentMenu);
		Assert.Matches("messageLabel: (Welcome to the dock.|What shall we build today\\?)", shown);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void LeavingBeforeTheLastPageReplaysTheExplanation() {
		using var play = new Play(withServer: false).ToTitle();
		Application.LoadLevel("CustomizeScene");
		play.Do("wait 1");
		// Back after a single page leaves the flag at 0, so the next visit starts the explanation
		// again.
		Tap(play, "CustomizeSceneManager.pushMessageWindow", "back");
		Assert.Equal(0, Saved().customizeFlag);
	}

	[Fact]
	public void TheShipListShowsTheSavedShipsOpensOneAndLeadsToTheBuildMenu() {
		// Classes 0, 3 and 6 fill slots 0 to 2; the list prints a class and a name for each ship
		// in slot order.
		using var play = Dock(unitIds: new[] { 0, 3, 6 });
		string shown = Tap(play, "StartMenuManager.pushShipMenuButton");
		// Carriage returns are dropped so the expected block matches on any line ending.
		Assert.Contains("class: BB\nname: Akagi\nclass: CL\nname: Agatsuma\nclass: DD\nname: Minakami", shown.Replace("\r", ""));
		// With three ships the first three buttons are in use, so ship2 opens slot 1.
		shown = Tap(play, "click ship2");
		Assert.Equal(3, Manager().currentMenu);
		Assert.Contains("classLabel: Light Cruiser", shown);
		Assert.Contains("nameLabel: Agatsuma", shown);
		// The build button opens menu 6 with unitIndex 3, the first free slot after three ships.
		Tap(play, "back", "ShipMenuManager.pushBuyButton");
		Assert.Equal(6, Manager().currentMenu);
		Assert.Equal(3, Play.Get<NewShipMenuManager>().unitIndex);
		Assert.Empty(play.Errors);
	}

	// The buttons used for each fleet size, and the slot that each opens.
	[Theory]
	[InlineData(1, "ship1", 0), InlineData(2, "ship3", 1), InlineData(4, "ship2", 0), InlineData(5, "ship5", 4)]
	public void EachFleetSizeUsesItsButtonsAndEachButtonOpensItsSlot(int ships, string button, int slot) {
		// Take keeps the first n of 0, 3, 3, 6, 6, so every fleet size mixes classes.
		using var play = Dock(unitIds: new[] { 0, 3, 3, 6, 6 }.Take(ships).ToArray());
		Tap(play, "StartMenuManager.pushShipMenuButton");
		var list = Play.Get<ShipMenuManager>();
		// Which of the five buttons show for 1 to 5 ships: one ship uses the first, two the middle
		// pair, three the first three, four the last four, five all. Slots follow the shown
		// buttons in order, so with two ships ship3 is slot 1 and with four ships ship2 is slot 0.
		bool[][] layout = { new[] { true, false, false, false, false }, new[] { false, true, true, false, false },
			new[] { true, true, true, false, false }, new[] { false, true, true, true, true }, new[] { true, true, true, true, true } };
		Assert.Equal(layout[ships - 1], list.shipButtons.Select(b => b.activeSelf));
		// The build button shows only while fewer than five ships are held.
		Assert.Equal(ships < 5, list.buyButton.activeSelf);
		Tap(play, "click " + button);
		Assert.Equal(slot, Play.Get<EditShipMenuManager>().unitIndex);
	}

	[Fact]
	public void WithFiveShipsTheBuildButtonOpensNothing() {
		using var play = Dock(unitIds: new[] { 0, 3, 3, 6, 6 });
		Tap(play, "StartMenuManager.pushShipMenuButton", "ShipMenuManager.pushBuyButton");
		// The tap does nothing, so the scene stays in the ship list, menu 2.
		Assert.Equal(2, Manager().currentMenu);
	}

	[Fact]
	public void BuildingAShipTakesItsCostFillsAFreeSlotSortsAndSaves() {
		// 5000 money and a class-0 ship at 3000 leave 2000.
		using var play = Dock(money: 5000, unitIds: new[] { 3, 6 });
		string shown = Tap(play, "StartMenuManager.pushShipMenuButton", "ShipMenuManager.pushBuyButton", "NewShipMenuManager.pushBuyButton1");
		Assert.Contains("buyButton1Cost: 費用　3000 G", shown);
		Assert.Contains("classLabel: Battleship", shown);
		// The confirm dialog's OK completes the build and returns to the list.
		shown = Tap(play, "click buyButton", "CustomizeSceneManager.pushDialogOkButton");
		Assert.Contains("moneyLabel: 2000 G", shown);
		Assert.Equal(2, Manager().currentMenu);
		Assert.Equal(2000, Saved().money);
		// The new ship takes a free slot and the fleet is resorted by class, so 3, 6 plus 0
		// becomes 0, 3, 6.
		Assert.Equal(new[] { 0, 3, 6, -1, -1 }, SavedUnitIds());
		Assert.Empty(play.Errors);
	}

	// Each class costs its price, takes a name of its class that no ship has, and sorts by class.
	[Theory]
	[InlineData("pushBuyButton1", 3000, 0, new[] { 0, 0, 3, 6, -1 }), InlineData("pushBuyButton2", 2000, 3, new[] { 0, 3, 3, 6, -1 }),
		InlineData("pushBuyButton3", 1000, 6, new[] { 0, 3, 6, 6, -1 })]
	public void EachClassCostsItsPriceAndGetsAnUnusedNameOfItsClass(string button, int cost, int unitId, int[] sorted) {
		// Money 10000 and classes 0, 3 and 6; each case adds a fourth ship, and the sorted column
		// shows where its class falls.
		using var play = Dock(money: 10000, unitIds: new[] { 0, 3, 6 });
		Tap(play, "StartMenuManager.pushShipMenuButton", "ShipMenuManager.pushBuyButton", "NewShipMenuManager." + button,
			"NewShipBuyMenuManager.pushBuyButton 0", "CustomizeSceneManager.pushDialogOkButton");
		// Money drops by the class's price alone: 7000, 8000 or 9000 left.
		Assert.Equal(10000 - cost, Saved().money);
		Assert.Equal(sorted, SavedUnitIds());
		var names = GameDataManager.saveUnits.Where(u => u.id != -1).Select(u => u.unitNameId).ToList();
		// No two filled slots share a name id.
		Assert.Equal(names.Count, names.Distinct().Count());
		// The new ship carries save id 3, the next after 0 to 2, so it is found by id wherever
		// sorting put it.
		var added = GameDataManager.saveUnits.Single(u => u.id == 3);
		// Its name id must be a name table row of the bought class.
		Assert.Equal(unitId, GameDataManager.nameTable.Single(n => n.id == added.unitNameId).unitId);
	}

	[Fact]
	public void BuildingWithTooLittleMoneyTellsTheShortfallAndChangesNothing() {
		// 1200 money against a 2000 class-3 build is 800 short, the figure the notice shows.
		using var play = Dock(money: 1200, unitIds: new[] { 3, 6 });
		string shown = Tap(play, "StartMenuManager.pushShipMenuButton", "ShipMenuManager.pushBuyButton", "NewShipMenuManager.pushBuyButton2",
			"NewShipBuyMenuManager.pushBuyButton 0");
		Assert.Contains("dialog2Label: 所持金が[ff0000]800[-]G足りません。", shown);
		// Only the notice shows; the confirm dialog stays closed and nothing is written.
		Assert.False(Manager().Dialog.activeSelf);
		Assert.Equal(1200, Saved().money);
		Assert.Equal(new[] { 3, 6, -1, -1, -1 }, SavedUnitIds());
	}

	[Fact]
	public void PoweringUpAttackUsesThreeYakimanjuAndSavesTheBonus() {
		// Four of each item, so one power-up of three leaves one, which the label pads to two
		// digits.
		using var play = Dock(items: 4);
		string shown = Tap(play, "StartMenuManager.pushShipMenuButton", "click ship1", "EditShipMenuManager.pushAtkButton",
			"EditShipMenuManager.pushDialogOkButton");
		Assert.Contains("manjuLabel: 01", shown);
		Assert.Contains("Lv: 1", shown);
		Assert.Equal(1, Saved().stockYakimanju);
		// The saved attack bonus rises from 0 to 6 at level 1.
		Assert.Equal(6, GameDataManager.saveUnits[0].atk);
		Assert.Empty(play.Errors);
	}

	// Defence and speed each take three of their own item and raise their own bonus.
	[Theory]
	[InlineData("pushDifButton", 1), InlineData("pushSpdButton", 2)]
	public void EachStatTakesThreeOfItsItemAndRaisesItsBonus(string button, int stat) {
		// Five of each item; with the default three ships ship2 opens slot 1.
		using var play = Dock(items: 5);
		Tap(play, "StartMenuManager.pushShipMenuButton", "click ship2", "EditShipMenuManager." + button, "EditShipMenuManager.pushDialogOkButton");
		var d = Saved();
		// stat 0 is attack, 1 defence, 2 speed; only the matching stock drops from 5 to 2.
		Assert.Equal(new[] { stat == 0 ? 2 : 5, stat == 1 ? 2 : 5, stat == 2 ? 2 : 5 }, new[] { d.stockYakimanju, d.stockKamameshi, d.stockDaruma });
		var u = GameDataManager.saveUnits[1];
		// Attack and defence rise by 6, speed by 1; the other two stay 0.
		Assert.Equal(new[] { stat == 0 ? 6 : 0, stat == 1 ? 6 : 0, stat == 2 ? 1 : 0 }, new[] { u.atk, u.dif, u.spd });
	}

	[Theory]
	[InlineData("pushAtkButton", "GetItemCaptionPanelManju"), InlineData("pushSpdButton", "GetItemCaptionPanelDaruma")]
	public void WithFewerThanThreeItemsTheCaptionShowsAndBackClosesIt(string button, string caption) {
		// Two of each item is one short of the three a power-up takes.
		using var play = Dock(items: 2);
		Tap(play, "StartMenuManager.pushShipMenuButton", "click ship1", "EditShipMenuManager." + button);
		// The caption panel for the lacking item appears in place of the power-up dialog.
		Assert.True(GameObject.Find(caption) != null);
		Assert.False(Play.Get<EditShipMenuManager>().powerUpDialog.activeSelf);
		// Back removes the caption and stays in the ship's edit menu with stock and bonus
		// unchanged.
		Tap(play, "back");
		Assert.True(GameObject.Find(caption) == null);
		Assert.Equal(3, Manager().currentMenu);
		Assert.Equal(new[] { 2, 0 }, new[] { Saved().stockYakimanju, GameDataManager.saveUnits[0].atk });
	}

	[Fact]
	public void SellingAShipFreesItsSlotSortsAndAddsThePrice() {
		// Selling the class-1 ship in slot 0 pays 2500, so 100 becomes 2600 and the other ships
		// move up a slot.
		using var play = Dock(money: 100, unitIds: new[] { 1, 3, 6 });
		string shown = Tap(play, "StartMenuManager.pushShipMenuButton", "click ship1", "EditShipMenuManager.pushSellButton");
		Assert.Contains("dialogLabel: 売却金は[ff0000]2500[-]Gです。", shown);
		shown = Tap(play, "CustomizeSceneManager.pushDialogOkButton");
		Assert.Contains("moneyLabel: 2600 G", shown);
		Assert.Equal(2, Manager().currentMenu);
		Assert.Equal(2600, Saved().money);
		Assert.Equal(new[] { 3, 6, -1, -1, -1 }, SavedUnitIds());
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void TheSalePriceStopsAtMaxMoney() {
		// Ten below the cap, with the class-0 ship in slot 1; with two ships ship3 opens slot 1,
		// and the sale would pass the cap, so money stops at MAX_MONEY.
		using var play = Dock(money: GameDataManager.MAX_MONEY - 10, unitIds: new[] { 6, 0 });
		Tap(play, "StartMenuManager.pushShipMenuButton", "click ship3", "EditShipMenuManager.pushSellButton", "CustomizeSceneManager.pushDialogOkButton");
		Assert.Equal(GameDataManager.MAX_MONEY, Saved().money);
		Assert.Equal(new[] { 6, -1, -1, -1, -1 }, SavedUnitIds());
	}

	[Fact]
	public void TheLastShipCannotBeSold() {
		// A lone ship in slot 0: selling it brings only the notice, and money and slots stay.
		using var play = Dock(money: 100, unitIds: new[] { 3 });
		string shown = Tap(play, "StartMenuManager.pushShipMenuButton", "click ship1", "EditShipMenuManager.pushSellButton");
		Assert.Contains("dialog2Label: 最後の一艦は\\n売却できません。", shown);
		Assert.False(Manager().Dialog.activeSelf);
		Assert.Equal(100, Saved().money);
		Assert.Equal(new[] { 3, -1, -1, -1, -1 }, SavedUnitIds());
	}

	[Fact]
	public void RemodellingTakesTheCostAndMakesTheShipItsNextClass() {
		// With two ships ship2 opens slot 0, the class-3 ship; its remodel menu shows the next
		// class and a 3000 cost.
		using var play = Dock(money: 5000, unitIds: new[] { 3, 6 });
		string shown = Tap(play, "StartMenuManager.pushShipMenuButton", "click ship2", "EditShipMenuManager.pushRemodelButton");
		Assert.Contains("classLabel: Heavy Cruiser", shown);
		Assert.Contains("moneyLabel: [00ff00]3000[-]G", shown);
		// Remodelling takes 3000 of 5000, leaving 2000, and the menu goes back to the ship's edit
		// menu, 3.
		shown = Tap(play, "RemodelMenuManager.pushRemodelButton");
		Assert.Contains("moneyLabel: 2000 G", shown);
		Assert.Equal(3, Manager().currentMenu);
		Assert.Equal(2000, Saved().money);
		// Slot 0 now holds class 4, one above its former class 3.
		Assert.Equal(new[] { 4, 6, -1, -1, -1 }, SavedUnitIds());
		Assert.Empty(play.Errors);
	}

	// A top class gets the game's notice; too little money gets the shortfall; nothing changes.
	[Theory]
	[InlineData(2, 100000, "wait 1", "dialog2Label: この艦船は既に[ff0000]改装済み[-]です。"),
		InlineData(0, 3000, "RemodelMenuManager.pushRemodelButton", "dialog2Label: 所持金が[ff0000]1000[-]G足りません。")]
	public void ARemodelThatCannotBeMadeOnlyGivesItsNotice(int unitId, int money, string remodel, string notice) {
		// Case one: class 2 already holds the notice on opening, so its last step is a wait. Case
		// two: class 0 with 3000 is 1000 short, so its remodel costs 4000. With two ships ship2 is
		// slot 0 in both.
		using var play = Dock(money: money, unitIds: new[] { unitId, 6 });
		string shown = Tap(play, "StartMenuManager.pushShipMenuButton", "click ship2", "EditShipMenuManager.pushRemodelButton", remodel);
		Assert.Contains(notice, shown);
		Assert.Equal(money, Saved().money);
		Assert.Equal(new[] { unitId, 6, -1, -1, -1 }, SavedUnitIds());
	}

	[Fact]
	public void UpgradingASecretWeaponTakesItsCostAndRaisesItsLevel() {
		using var play = Dock(money: 1000);
		// Set in memory before the menu opens; the heal label then reads 3, one above the stock,
		// as the others read 1 at stock 0.
		GameDataManager.saveData.stockSecretWeaponHeal = 2;
		string shown = Tap(play, "StartMenuManager.pushSecretWeaponButton");
		Assert.Contains("bombLevelLabel: 1\nhealLevelLabel: 3\natkLevelLabel: 1\ndifLevelLabel: 1\nplaneLevelLabel: 1", shown.Replace("\r", ""));
		// Upgrading the bomb from level 1 costs 500.
		shown = Tap(play, "SecretWeaponMenuManager.pushBombButton", "UpdateWeaponMenuManager.pushButton");
		Assert.Contains("dialogLabel: [00ff00]500[-]Gで強化します。", shown);
		shown = Tap(play, "CustomizeSceneManager.pushDialogOkButton");
		Assert.Contains("moneyLabel: 500 G", shown);
		Assert.Contains("bombLevelLabel: 2", shown);
		// After OK the scene is back in the secret weapon menu, 7, with 500 left and bomb stock
		// raised from 0 to 1.
		Assert.Equal(7, Manager().currentMenu);
		Assert.Equal(new[] { 500, 1 }, new[] { Saved().money, GameDataManager.saveData.stockSecretWeaponBomb });
		Assert.Empty(play.Errors);
	}

	// Each of the other four buttons upgrades its own weapon at its own table's cost (level 2 to 3 costs 1000).
	[Theory]
	[InlineData("pushHealButton", 1), InlineData("pushAtkButton", 2), InlineData("pushDifButton", 3), InlineData("pushPlaneButton", 4)]
	public void EachWeaponButtonUpgradesItsOwnWeapon(string button, int weapon) {
		using var play = Dock(money: 5000);
		var d = GameDataManager.saveData;
		// Each stock at 1 puts every weapon at level 2, where each of the four next upgrades costs
		// 1000.
		d.stockSecretWeaponBomb = d.stockSecretWeaponHeal = d.stockSecretWeaponAtk = d.stockSecretWeaponDif = d.stockSecretWeaponPlane = 1;
		GameDataManager.Save();
		Tap(play, "StartMenuManager.pushSecretWeaponButton", "SecretWeaponMenuManager." + button, "UpdateWeaponMenuManager.pushButton",
			"CustomizeSceneManager.pushDialogOkButton");
		d = Saved();
		int[] levels = { d.stockSecretWeaponBomb, d.stockSecretWeaponHeal, d.stockSecretWeaponAtk, d.stockSecretWeaponDif, d.stockSecretWeaponPlane };
		// In bomb, heal, atk, dif, plane order, only the pushed weapon goes from 1 to 2, and 5000
		// becomes 4000.
		Assert.Equal(Enumerable.Range(0, 5).Select(i => i == weapon ? 2 : 1), levels);
		Assert.Equal(4000, d.money);
	}

	// At the top level, or short of money, only the notice shows.
	[Theory]
	[InlineData(4, 100000, "dialog2Label: 既にMaxレベルまで\\n強化されています。"), InlineData(3, 3000, "dialog2Label: 所持金が[ff0000]1000[-]G足りません")]
	public void AnUpgradeThatCannotBeMadeOnlyGivesItsNotice(int level, int money, string notice) {
		// Case one: plane stock 4 is its top level. Case two: stock 3 with 3000 money is 1000
		// short, so that upgrade costs 4000.
		using var play = Dock(money: money);
		GameDataManager.saveData.stockSecretWeaponPlane = level;
		GameDataManager.Save();
		string shown = Tap(play, "StartMenuManager.pushSecretWeaponButton", "SecretWeaponMenuManager.pushPlaneButton", "UpdateWeaponMenuManager.pushButton");
		Assert.Contains(notice, shown);
		Assert.False(Manager().Dialog.activeSelf);
		Assert.Equal(new[] { money, level }, new[] { Saved().money, GameDataManager.saveData.stockSecretWeaponPlane });
	}

	[Fact]
	public void BackWalksTheMenusInTheCodesOrderToTheMainMenu() {
		using var play = Dock(money: 100);
		// Taps back once and returns the menu that is then open.
		int Back() { Tap(play, "back"); return Manager().currentMenu; }
		Tap(play, "StartMenuManager.pushShipMenuButton", "ShipMenuManager.pushBuyButton", "NewShipMenuManager.pushBuyButton1",
			"NewShipBuyMenuManager.pushBuyButton 0");
		// From the last build step back lands on the class's buy menu 9, then the build menu 6,
		// then the list 2.
		Assert.Equal(new[] { 9, 6, 2 }, new[] { Back(), Back(), Back() });
		Tap(play, "click ship1", "EditShipMenuManager.pushRemodelButton");
		// From the remodel menu: the edit menu 3, the list 2, the start menu 1.
		Assert.Equal(new[] { 3, 2, 1 }, new[] { Back(), Back(), Back() });
		Tap(play, "StartMenuManager.pushSecretWeaponButton", "SecretWeaponMenuManager.pushAtkButton");
		Assert.Equal(new[] { 7, 1 }, new[] { Back(), Back() });
		// Back from the start menu leaves the dock, and the wait lets the main menu scene load.
		Tap(play, "back", "wait 1");
		Assert.Equal("MainMenuScene", play.Scene);
		Assert.Empty(play.Errors);
	}
}
