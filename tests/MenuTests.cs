/*
 * Drives the title, opening, main menu, options and stage select through Play's command loop, then
 * checks scenes, widget states, printed lines and the save read back from disk. Each test builds
 * its player with Title(), which starts without the server unless asked. Tests then set
 * GameDataManager statics, which are shared across scenes, and call Open() so the scene reads
 * those values as it loads. Open() saves first because scenes and Play.Reload read progress from
 * the stored save. Every Play is disposed by using, and test parallelization is off for the
 * assembly, so only one game state exists at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Title, opening, main menu, options and stage select, run as ./play runs them.
public class MenuTests {
	// A new player on the title screen once its fade has ended.
	static Play Title(bool withServer = false) {
		// withServer defaults to false here, unlike Play itself, so most menu tests point the game
		// at a closed port.
		var play = new Play(withServer).ToTitle();
		play.Do("wait 1");
		return play;
	}

	// Saves the given progress and opens a scene, as a player who got there.
	static void Open(Play play, string scene, int progress = 1) {
		// Save writes the whole of saveData, so fields a test changed earlier, such as money,
		// score or clearCount, are stored along with progress.
		GameDataManager.saveData.progress = progress;
		GameDataManager.Save();
		// Loading the scene directly skips the player's path to it, so only the statics and the
		// save decide what the scene shows.
		Application.LoadLevel(scene);
		play.Do("wait 1");
		Assert.Equal(scene, play.Scene);
	}

	// ---- Title ----

	[Fact]
	public void ANewPlayerGetsTheStarterDataAndStartsTheOpening() {
		// This is the only title test that checks the starter data, and it runs with the server.
		using var play = Title(withServer: true);
		// Reload reads the file back, so the checks cover what was stored and not only what is in
		// memory.
		SaveData data = Play.Reload();
		Assert.Equal((1, 500), (data.progress, data.money));
		// Five unit slots: three filled, the last two holding -1.
		Assert.Equal(new[] { 3, 6, 6, -1, -1 }, GameDataManager.saveUnits.Select(u => u.unitId));
		// Twenty stage records, with ids 0 to 19 in order.
		Assert.Equal(Enumerable.Range(0, 20), GameDataManager.saveStages.Select(s => s.id));
		Assert.Contains("scene: OkotowariScene", play.Do("TitleSceneManager.pushStartButton", "wait 4"));
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void TheExitDialogOpensClosesAndQuitsOnYes() {
		using var play = Title();
		var title = Play.Get<TitleSceneManager>();
		play.Do("TitleSceneManager.pushExitButton");
		Assert.True(title.exitDialog.activeSelf);
		play.Do("TitleSceneManager.pushExitNoButton");
		Assert.False(title.exitDialog.activeSelf);
		play.Do("TitleSceneManager.pushExitButton", "TitleSceneManager.pushExitYesButton");
		// Yes does not quit at once; the quit request is only seen after one more second of
		// waiting.
		Assert.False(EngineHost.QuitRequested);
		play.Do("wait 1");
		Assert.True(EngineHost.QuitRequested);
	}

	[Theory]
	[InlineData("pushTordanixButton", "http://www.publisher.example/", "ACHIEVEMENT_ID_PLACEHOLDER_00")]
	[InlineData("pushGarvevikButton", "http://portal.example/", "ACHIEVEMENT_ID_PLACEHOLDER_01")]
	public void PublisherAndPartnerButtonsOpenTheirPageOnceAndReportAnAchievement(string button, string url, string achievement) {
		using var play = Title();
		// The button is pressed twice within the same two seconds, but only one page opens, so the
		// second press is ignored.
		string shown = play.Do("TitleSceneManager." + button, "TitleSceneManager." + button, "wait 2");
		Assert.Single(shown.Split('\n'), l => l.StartsWith("URL: "));
		Assert.Contains("URL: " + url, shown);
		Assert.Contains("Social: achievement " + achievement + " at 100%", shown);
	}

	[Fact]
	public void GooglePlaySignInHidesItsButtonOnThisAndLaterVisits() {
		using var play = Title();
		Assert.True(Play.Get<TitleSceneManager>().googleSignInButton.activeSelf);
		play.Do("TitleSceneManager.pushGoogleSignInButton", "wait 1");
		Assert.False(Play.Get<TitleSceneManager>().googleSignInButton.activeSelf);
		// Reloading the scene keeps the button hidden, so the sign-in result outlives the scene
		// within this game run.
		Open(play, "TitleScene");
		Assert.False(Play.Get<TitleSceneManager>().googleSignInButton.activeSelf);
	}

	[Theory]
	[InlineData(true, 4, 100, "新たな攻略拠点が\n追加されました！")]
	[InlineData(true, 5, 100, "すべての攻略拠点を\nコンプリートしました！")]
	[InlineData(false, 0, 120, "新たな攻略拠点に挑むため\nコンプリートを目指そう！")]
	[InlineData(false, 0, 121, null)]
	public void AFullClearOrAnEndingIsAnnouncedOnce(bool allClear, int clearCount, int progress, string notice) {
		using var play = Title();
		GameDataManager.saveData.clearCount = clearCount;
		GameDataManager.allClearFlag = allClear;
		// Each case sets exactly one of the two flags. The cases show that an all-clear notice
		// depends on clearCount (4 gives the new-base text, 5 the complete text), and that an
		// ending notice shows at progress 120 but not at 121.
		GameDataManager.endingFlag = !allClear;
		Open(play, "TitleScene", progress);
		var title = Play.Get<TitleSceneManager>();
		Assert.Equal(notice != null, title.notifDialog.activeSelf);
		if (notice != null) Assert.Equal(notice, Play.Label("notifLabel"));
		// On the second visit no notice shows, so showing it once is enough to stop it coming
		// back.
		Open(play, "TitleScene", progress);
		Assert.False(Play.Get<TitleSceneManager>().notifDialog.activeSelf);
	}

	[Fact]
	public void ResetSaveDataRebuildsTheStarterData() {
		using var play = Title();
		// Money, the stage list and progress (50, via Open) are all put out of their starter
		// values so the reset has something to rebuild.
		GameDataManager.saveData.money = 9999;
		GameDataManager.saveStages = new SaveStage[0];
		Open(play, "TitleScene", 50);
		play.Do("TitleSceneManager.resetSaveData");
		SaveData data = Play.Reload();
		Assert.Equal((1, 500), (data.progress, data.money));
		Assert.Equal(20, GameDataManager.saveStages.Length);
		// Filled slots are counted as those whose id is not -1.
		Assert.Equal(3, GameDataManager.saveUnits.Count(u => u.id != -1));
	}

	// With a server the splash signs the player up, and the title's loading overlay stays as the scene holds it.
	[Theory]
	[InlineData(true), InlineData(false)]
	public void BackClosesTheNoticeThenTheTransferDialogThenOpensTheExitDialog(bool withServer) {
		using var play = Title(withServer);
		var title = Play.Get<TitleSceneManager>();
		var transfer = Play.Get<HikitugiManager>();
		// Both dialogs are open at once, the notice with the text hello, to check which one back
		// closes first.
		play.Do("HikitugiManager.showHikitugiDialog", "TitleSceneManager.showNotifDialog hello");
		play.Do("back");
		// The first back closes only the notice; the transfer dialog stays shown.
		Assert.Equal((false, true), (title.notifDialog.activeSelf, transfer.isHikitsugiShown));
		play.Do("back");
		// The second back closes the transfer dialog without opening the exit dialog.
		Assert.Equal((false, false), (transfer.hikitsugiDialog.activeSelf, title.exitDialog.activeSelf));
		play.Do("back");
		Assert.True(title.exitDialog.activeSelf);
		// While the loading overlay is up the back key does nothing.
		play.Do("TitleSceneManager.pushExitNoButton", "TitleSceneManager.showLoading", "back");
		// The exit dialog staying closed after back shows that the key was ignored.
		Assert.False(title.exitDialog.activeSelf);
	}

	// ---- Opening ----

	[Fact]
	public void TheOpeningRunsByItselfAndPagesToTheMainMenu() {
		using var play = Title();
		play.Do("TitleSceneManager.pushStartButton", "wait 4");
		Assert.Equal("OkotowariScene", play.Scene);
		// Thirteen seconds in two commands let the first scene pass by itself into OpeningScene1.
		string shown = play.Do("wait 8", "wait 5");
		Assert.Contains("scene: OpeningScene1", shown);
		Assert.Contains("messageLabel: Breaking news.", shown);
		// Each press of the message window advances one page; two presses reach the third line.
		shown = play.Do("Opning1SceneManager.pushMessageWindow", "Opning1SceneManager.pushMessageWindow");
		Assert.Contains("messageLabel: But it has no sea...", shown);
		// The third press ends the page list, and after four seconds OpeningScene2 starts.
		shown = play.Do("Opning1SceneManager.pushMessageWindow", "wait 4");
		Assert.Contains("scene: OpeningScene2", shown);
		Assert.Contains("messageLabel: Hello Commander.", shown);
		// Three presses finish OpeningScene2, and its end leads to the main menu.
		shown = play.Do("Opening2SceneManager.pushMessageWindow", "Opening2SceneManager.pushMessageWindow", "Opening2SceneManager.pushMessageWindow", "wait 4");
		Assert.Contains("messageLabel: Let us head to the base.", shown);
		Assert.Contains("scene: MainMenuScene", shown);
		Assert.Empty(play.Errors);
	}

	[Theory]
	[InlineData("OkotowariScene"), InlineData("OpeningScene1"), InlineData("OpeningScene2")]
	public void BackInTheOpeningReturnsToTheTitle(string scene) {
		using var play = Title();
		Open(play, scene);
		// Twelve seconds covers the fade back from any of the three scenes.
		play.Do("back", "wait 12");
		Assert.Equal("TitleScene", play.Scene);
	}

	// ---- Main menu ----

	[Fact]
	public void AfterTheTutorialTheMenuUnlocksAndTheStageButtonOpensTheMap() {
		using var play = Title();
		// With progress 5 saved, the start button leads straight to the main menu instead of the
		// opening.
		GameDataManager.saveData.progress = 5;
		GameDataManager.Save();
		play.Do("TitleSceneManager.pushStartButton", "wait 4");
		var menu = Play.Get<MainMenuSceneManager>();
		Assert.False(menu.toCustomButton.GetComponent<UIButton>().enabled);
		// One press of the message window finishes the tutorial message: progress is saved as 9,
		// both buttons are enabled and the new-stage mark is raised.
		string shown = play.Do("MainMenuSceneManager.pushMessageWindow");
		Assert.Contains("messageLabel: The stage map and the dock are open now.", shown);
		Assert.Equal(9, Play.Reload().progress);
		Assert.True(menu.toStageButton.GetComponent<UIButton>().enabled && menu.toCustomButton.GetComponent<UIButton>().enabled);
		Assert.True(menu.newStage.activeSelf && GameDataManager.isNewStage);
		Assert.Contains("scene: StageScene", play.Do("MainMenuSceneManager.pushToStageButton", "wait 1"));
		// Going to the map saves progress again, from 9 to 10.
		Assert.Equal(10, Play.Reload().progress);
		Assert.Empty(play.Errors);
	}

	[Theory]
	[InlineData(20, 1, 2, "You cleared your first stage!", true)]
	[InlineData(20, 1, 3, "The next battle decides everything.", true)]
	[InlineData(20, 0, 4, "Strengthen your fleet at the dock.", false)]
	[InlineData(20, 0, 5, "Strengthen your fleet at the dock.", true)]
	[InlineData(9, 0, 0, null, true)]
	[InlineData(20, 0, 0, null, false)]
	public void TheMenuMessageAndNewMarkFollowProgressAndTheLastResult(int progress, int menuNum, int resultNum, string message, bool newStage) {
		using var play = Title();
		GameDataManager.mainMenuNum = menuNum;
		GameDataManager.resultNum = resultNum;
		Open(play, "MainMenuScene", progress);
		if (message != null) Assert.Equal(message, Play.Label("messageLabel"));
		else Assert.Contains(Play.Label("messageLabel"), new[] { "Welcome back Commander.", "What shall we do today?" });
		Assert.Equal(newStage, Play.Get<MainMenuSceneManager>().newStage.activeSelf);
	}

	[Fact]
	public void OnTheFirstVisitTheLastPagePointsToTheStageButtonOnly() {
		using var play = Title();
		Open(play, "MainMenuScene");
		var menu = Play.Get<MainMenuSceneManager>();
		// At progress 1 two presses reach the last page of the first visit.
		play.Do("MainMenuSceneManager.pushMessageWindow", "MainMenuSceneManager.pushMessageWindow");
		Assert.Equal("Tap Sortie to start the tutorial.", Play.Label("messageLabel"));
		Assert.True(menu.tap.activeSelf && menu.toStageButton.GetComponent<UIButton>().enabled);
		Assert.False(menu.toCustomButton.GetComponent<UIButton>().enabled);
		// Unlike the progress-5 path, reaching this page leaves the stored progress at 1.
		Assert.Equal(1, Play.Reload().progress);
	}

	[Fact]
	public void TheDockButtonOpensCustomizeAndBackClosesNoticeThenOptionsThenGoesToTheTitle() {
		using var play = Title();
		Open(play, "MainMenuScene", 20);
		var menu = Play.Get<MainMenuSceneManager>();
		// With options open and a notice showing hi, the first back closes only the notice.
		play.Do("OptionManager.pushOptionButton", "MainMenuSceneManager.showNotifDialog hi", "back");
		Assert.False(menu.notifDialog.activeSelf);
		Assert.True(Play.Get<OptionManager>().isOptionAppear);
		// The second back closes options and stays in the main menu; the third, below, leaves for
		// the title.
		play.Do("back");
		Assert.Equal(("MainMenuScene", false), (play.Scene, Play.Get<OptionManager>().isOptionAppear));
		Assert.Contains("scene: TitleScene", play.Do("back", "wait 1"));
		// The menu is opened again because the back test has already left it.
		Open(play, "MainMenuScene", 20);
		Assert.Contains("scene: CustomizeScene", play.Do("MainMenuSceneManager.pushToCustumButton", "wait 1"));
	}

	[Fact]
	public void TrophyAndRankingSignInThenShowAchievementsAndSendTheSavedScore() {
		using var play = Title();
		// The score is set before Open so that Save stores it; the ranking button sends the stored
		// value.
		GameDataManager.saveData.score = 4321;
		Open(play, "MainMenuScene", 20);
		string shown = play.Do("MainMenuSceneManager.pushTrophyButton", "wait 1");
		Assert.Contains("Social: achievements shown", shown);
		// The trophy button signs the local user in before showing achievements.
		Assert.True(Social.localUser.authenticated);
		shown = play.Do("MainMenuSceneManager.pushRankingButton", "wait 1");
		Assert.Contains("Social: score 4321 sent to LEADERBOARD_ID_PLACEHOLDER", shown);
		Assert.Contains("Social: leaderboard shown", shown);
		// The loading overlay is hidden again once both requests are done.
		Assert.False(Play.Get<MainMenuSceneManager>().loading.activeSelf);
	}

	[Fact]
	public void TappingTheGirlShowsATipAndHerFaceComesBack() {
		using var play = Title();
		Open(play, "MainMenuScene", 20);
		play.Do("MainMenuSceneManager.tapGirl");
		// Tips come from the info table entries of category 16.
		string[] tips = GameDataManager.infoTxtTable.Where(t => t.category == 16).Select(t => t.message).ToArray();
		Assert.Contains(Play.Label("messageLabel"), tips);
		var face = Play.Get<MainMenuSceneManager>().girl.transform.FindChild("face").GetComponent<UISprite>();
		// Forty taps bound the loop, so a table without a tip that changes the face fails the
		// assertion instead of looping on.
		for (int i = 0; i < 40 && face.spriteName == "chara01_01"; i++) play.Do("MainMenuSceneManager.tapGirl"); // until the tip with another face
		Assert.Equal("chara02_01", face.spriteName);
		// After four seconds the face goes back to its default sprite.
		play.Do("wait 4");
		Assert.Equal("chara01_01", face.spriteName);
	}

	// ---- Options ----

	[Fact]
	public void TheSoundButtonMutesAndUnmutes() {
		using var play = Title();
		Open(play, "MainMenuScene", 20);
		Assert.Contains("soundOnOffLabel: ON", play.Do("OptionManager.pushOptionButton"));
		Assert.Contains("soundOnOffLabel: OFF", play.Do("OptionManager.pushSoundButon"));
		// Muting sets both the stored flag and the listener volume to zero.
		Assert.Equal((true, 0f), (GameDataManager.mute, AudioListener.volume));
		Open(play, "MainMenuScene", 20);
		// After the scene reloads the volume is still zero, so the mute is kept across scenes.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("soundOnOffLabel: OFF", play.Do("OptionManager.pushOptionButton"));
		play.Do("OptionManager.pushSoundButon");
		Assert.Equal((false, 1f), (GameDataManager.mute, AudioListener.volume));
	}

	[Fact]
	public void TheOptionPagesOpenTheirUrlsAndCopyrightOpensAndCloses() {
		// With the server the player has an id, which the inquiry page carries.
		using var play = Title(withServer: true);
		Open(play, "MainMenuScene", 20);
		string id = GameDataManager.user_id;
		// The review button is pressed twice, two seconds apart, yet the list below holds one
		// review page. The inquiry page opens only after its OK button.
		string shown = play.Do("OptionManager.pushOptionButton", "OptionManager.pushKiyakuButton", "OptionManager.pushReviewButton", "wait 2",
			"OptionManager.pushReviewButton", "wait 2", "OptionManager.pushToiawaseButton", "OptionManager.pushToiawaseOKButton", "wait 2");
		string[] urls = shown.Split('\n').Where(l => l.StartsWith("URL: ")).ToArray();
		// The inquiry address carries the player id, the escaped operating system and device
		// model, and the app version.
		Assert.Equal(new[] { "URL: https://gunma.portal.example/gunma/kiyaku", "URL: https://gunma.portal.example/gunma/review",
			"URL: https://portal.example/sp/inquiry/game/form.php?game_id=GAME_ID_PLACEHOLDER&entry_id=" + id
			+ "&entry_os=" + WWW.EscapeURL(SystemInfo.operatingSystem) + "&entry_model=" + WWW.EscapeURL(SystemInfo.deviceModel) + "&entry_appli=1.0.5" }, urls);
		var options = Play.Get<OptionManager>();
		play.Do("OptionManager.pushCopylightButton");
		Assert.True(options.copyLight.activeSelf);
		play.Do("OptionManager.pushCopylightCloseButton");
		Assert.False(options.copyLight.activeSelf);
	}

	// ---- Stage select ----

	[Fact]
	public void ANewPlayerPicksAStageAndSetsSail() {
		using var play = Title();
		// A stage table not in id order: the map and its dialog find each stage by its id.
		System.Array.Reverse(GameDataManager.stageTable);
		Open(play, "StageScene");
		// Clicking a stage opens its start dialog with that stage's text.
		string shown = play.Do("click stage0");
		Assert.Contains("startDialogLabel: Learn how to fight.", shown);
		var stage = Play.Get<StageSceneManager>();
		play.Do("StageSceneManager.pushStarNoButton");
		Assert.False(stage.startDialog.activeSelf);
		shown = play.Do("click stage1");
		Assert.Contains("startDialogLabel: Stage 1.\\nDefeat every enemy.", shown);
		// Yes leads to GameScene after five seconds.
		Assert.Contains("scene: GameScene", play.Do("StageSceneManager.pushStarYesButton", "wait 5"));
		Play.Reload();
		// Setting sail marks stage 1 with battleFlag 1 and leaves stage 0 at 0; the chosen id is
		// kept in stageId.
		Assert.Equal((1, 0), (GameDataManager.saveStages[1].battleFlag, GameDataManager.saveStages[0].battleFlag));
		Assert.Equal(1, GameDataManager.stageId);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void TheMapKeepsTheGameLimitAndShowsStarsAndTheTotal() {
		using var play = Title();
		// Every stage gets allStar 2, while stage 1 alone has star 3.
		foreach (SaveStage s in GameDataManager.saveStages) s.allStar = 2;
		GameDataManager.saveStages[1].star = 3;
		Open(play, "StageScene", 100);
		var stages = Play.Get<StageSceneManager>().stages.transform;
		// At progress 100 stages 0 and 1 are shown and stage 2 is hidden.
		Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => stages.FindChild("stage" + i).gameObject.activeSelf));
		Transform stage1 = stages.FindChild("stage1");
		Assert.Equal("Tone River", stage1.FindChild("StageName").GetComponent<UILabel>().text);
		// Stage 1 lights three of its five star icons, from star and not allStar.
		Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(n => stage1.FindChild("Star" + n).gameObject.activeSelf));
		// The total sums allStar: twenty stages at 2 each give 40, where counting stage 1's star
		// would give 41.
		Assert.Equal("x40", Play.Label("starCountLabel"));
	}

	[Fact]
	public void TheMapScrollsTheCurrentStageIntoTheMiddle() {
		using var play = Title();
		GameDataManager.saveData.progress = 10;
		GameDataManager.Save();
		// The scene is loaded without Open so that positions can be set before its first wait
		// runs.
		Application.LoadLevel("StageScene");
		var m = Play.Get<StageSceneManager>();
		// Stage 1 is placed at x = -600 and the scroll view moved off its y position.
		m.stages.transform.FindChild("stage1").localPosition = new Vector3(-600, 0, 0);
		m.scrollView.transform.localPosition = new Vector3(0, -50, 0);
		play.Do("wait 1");
		// The view moves to x = 600, the negation of the stage's x, and the clip offset moves to
		// -600 to match it.
		Assert.Equal(600, m.scrollView.transform.localPosition.x);
		Assert.Equal(-600, m.scrollView.GetComponent<UIPanel>().clipOffset.x);
	}

	[Fact]
	public void ANewStageCaptionShowsOnceAndBackClosesCaptionThenDialogThenLeaves() {
		using var play = Title();
		// The flag is raised before the scene loads, and the scene clears it once the caption is
		// shown.
		GameDataManager.isNewStage = true;
		Open(play, "StageScene", 20);
		var stage = Play.Get<StageSceneManager>();
		Assert.True(stage.newStageCaption.activeSelf);
		Assert.False(GameDataManager.isNewStage);
		play.Do("back");
		Assert.False(stage.newStageCaption.activeSelf);
		// Back with the start dialog open closes the dialog and stays on the map.
		play.Do("click stage0", "back");
		Assert.Equal(("StageScene", false), (play.Scene, stage.startDialog.activeSelf));
		Assert.Contains("scene: MainMenuScene", play.Do("back", "wait 1"));
	}

	[Fact]
	public void SettingSailNeverLowersAnEarnedBattleFlag() {
		using var play = Title();
		// The stage is already at battleFlag 2 before the player sets sail.
		GameDataManager.saveStages[1].battleFlag = 2;
		Open(play, "StageScene", 20);
		play.Do("click stage1", "StageSceneManager.pushStarYesButton", "wait 5");
		Play.Reload();
		// It stays 2, whereas a stage at 0 is set to 1 when the player sets sail.
		Assert.Equal(2, GameDataManager.saveStages[1].battleFlag);
	}
}
