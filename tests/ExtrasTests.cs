/*
 * Covers the scenes and services around play: the three ending scenes, the debug panel's presets,
 * video recording and sharing, social sharing, ads, and the rules for sound and volume. Most tests
 * start at the title through Play; MainMenu goes on to the main menu by a debug clear preset and
 * the start button. Device and recorder calls come out as printed lines, so tests read play.Do's
 * output or cut the span of play.Printed that one action adds with Capture, and
 * EngineHost.OpenedURLs holds the URLs opened.
 */
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

// Endings, the debug panel, recording, sharing, ads and silent mode.
public class ExtrasTests {
	// A player past the tutorial (the debug panel's first clear preset) at the main menu.
	static Play MainMenu(bool withServer = false) {
		var play = new Play(withServer).ToTitle();
		// pushClear1 writes a preset past the tutorial, so the start button goes to the main menu;
		// three seconds cover the scene change.
		play.Do("debug.pushClear1", "wait 1", "TitleSceneManager.pushStartButton", "wait 3");
		Assert.Equal("MainMenuScene", play.Scene);
		return play;
	}

	// ---- Endings

	[Fact]
	public void TheFirstEndingPagesItsTextRollsTheStaffAndReturnsToTheTitle() {
		using var play = new Play(withServer: false).ToTitle();
		// The debug panel jumps to the first ending; two seconds let its first page show.
		string shown = play.Do("debug.pushEnding1", "wait 2");
		Assert.Contains("messageLabel: We did it Commander!", shown);
		// Three taps add three lines to messageLabel2.
		shown = play.Do("EndingSceneManager.pushMessageWindow", "EndingSceneManager.pushMessageWindow", "EndingSceneManager.pushMessageWindow");
		Assert.Contains("messageLabel2: The enemy fleet retreats.\nmessageLabel2: Peace returns home.\nmessageLabel2: Thank you Commander.", shown.Replace("\r", ""));
		// The fourth tap leaves for the staff roll scene, which plays its own music.
		shown = play.Do("EndingSceneManager.pushMessageWindow", "wait 3");
		Assert.Contains("scene: Ending3Scene", shown);
		Assert.Contains("BGM: bgm_gunma_staffroll", shown);
		// The @ string keeps \n as two characters, matching the label text as printed.
		Assert.Contains(@"staffLabel: STAFF\n\nProducer\n    The Navy Team\n", shown);
		// The title picture's tween starts the roll, which scrolls to its end and shows the end picture before the timer moves on.
		Assert.DoesNotContain("no active object", play.Do("wait 82", "click endImg"));
		var roll = Play.Get<Ending3SceneManager>();
		// The scroll view stands at or past scrollRange.
		Assert.True(roll.scrolView.transform.localPosition.y >= roll.scrollRange);
		// Eight more seconds bring the last ending, eighteen more the title.
		Assert.Contains("scene: Ending4Scene", play.Do("wait 8"));
		Assert.Contains("scene: TitleScene", play.Do("wait 18"));
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void TheSecondEndingPagesItsTextThenGoesToTheStaffRoll() {
		using var play = new Play(withServer: false).ToTitle();
		// A text of another category with the same number is no page of this ending.
		GameDataManager.eventTxtTable = GameDataManager.eventTxtTable.Append(new EventTxtData { txtNum = 4, message = "Opening news.", category = 0 }).ToArray();
		Assert.Contains("messageLabel: Even the galaxy is ours.", play.Do("debug.pushEnding2", "wait 2"));
		Assert.Contains("messageLabel: The Navy forever!", play.Do("Ending2SceneManager.pushMessageWindow"));
		// The tap after the last page moves on to the staff roll scene.
		Assert.Contains("scene: Ending3Scene", play.Do("Ending2SceneManager.pushMessageWindow", "wait 3"));
		Assert.Empty(play.Errors);
	}

	[Theory]
	[InlineData("Ending4SceneManager.pushScreen"), InlineData("back")]
	public void TheLastEndingReturnsToTheTitleByATapTheBackKeyOrItself(string action) {
		using var play = new Play(withServer: false).ToTitle();
		Application.LoadLevel("Ending4Scene");
		// Either action, then three seconds, ends on the title.
		play.Do("wait 3", action, "wait 3");
		Assert.Equal("TitleScene", play.Scene);
	}

	// ---- Debug panel

	[Fact]
	public void TheDebugPanelWritesACheatPresetToTheSave() {
		using var play = new Play(withServer: false).ToTitle();
		play.Do("debug.pushDebugButton", "debug.pushcheat0");
		// The preset's record is checked on what Play.Reload returns, its units on
		// GameDataManager.
		SaveData data = Play.Reload();
		Assert.Equal((500000, 15, 15, 15), (data.money, data.stockDaruma, data.stockKamameshi, data.stockYakimanju));
		// Preset 0 fills three slots with 3, 6, 6 and leaves two empty.
		Assert.Equal(new[] { 3, 6, 6, -1, -1 }, GameDataManager.saveUnits.Take(5).Select(u => u.unitId));
		Assert.Empty(play.Errors);
	}

	// Preset 7 (the one with the atk rule): its unit line-up, secret weapon stocks (bomb heal atk dif plane) and the first unit's atk.
	[Fact]
	public void TheTopCheatPresetAlsoPowersUpItsShips() {
		using var play = new Play(withServer: false).ToTitle();
		play.Do("debug.pushcheat7");
		SaveData d = Play.Reload();
		Assert.Equal("5 5 5 5 5", string.Join(" ", GameDataManager.saveUnits.Take(5).Select(u => u.unitId)));
		Assert.Equal("9 5 3 3 1", string.Join(" ", d.stockSecretWeaponBomb, d.stockSecretWeaponHeal, d.stockSecretWeaponAtk, d.stockSecretWeaponDif, d.stockSecretWeaponPlane));
		Assert.Equal(14, GameDataManager.saveUnits[0].atk);
		Assert.Equal(500000, d.money);
	}

	// Presets 5 and 7 store the bomb's and the repair's upper levels: the menu shows them and the battle gives their uses.
	[Fact]
	public void TheUpperSecretWeaponLevelsOfThePresetsShowInTheMenuAndGiveTheirUsesInBattle() {
		using var play = new Play(withServer: false).ToTitle();
		// The flag is set by hand so the dock skips its explanation.
		play.Do("debug.pushcheat5");
		GameDataManager.saveData.customizeFlag = 1;
		Application.LoadLevel("CustomizeScene");
		string shown = play.Do("wait 1", "StartMenuManager.pushSecretWeaponButton", "wait 1");
		// Bomb shows level 6 and heal its max marker, and the bomb's next upgrade costs 16000.
		Assert.Contains("bombLevelLabel: 6", shown);
		Assert.True(Play.Get<SecretWeaponMenuManager>().healLevelMaxLabel.activeSelf);
		Assert.Contains("cost: [00ff00]16000[-]G", play.Do("SecretWeaponMenuManager.pushBombButton", "wait 1"));
		Application.LoadLevel("TitleScene");
		play.Do("wait 1", "debug.pushcheat7");
		// Stage 1 loads straight with preset 7's save, and the battle shows 5 bombs and 3 heals.
		GameDataManager.stageId = 1;
		Application.LoadLevel("GameScene");
		play.Do("wait 2");
		Assert.Equal(("5", "3"), (BattleTests.Count("bomb"), BattleTests.Count("heal")));
		Assert.Empty(play.Errors);
	}

	// Preset 4: how many stages are cleared (5 stars, won) from which first id, progress and clear count.
	[Fact]
	public void AClearPresetSavesItsStagesProgressAndClearCount() {
		using var play = new Play(withServer: false).ToTitle();
		play.Do("debug.pushClear4");
		SaveData d = Play.Reload();
		// Won means 5 stars, allStar 5 and battleFlag 2; preset 4 gives 19 such stages from id 1,
		// with progress 190 and clear count 5.
		var won = GameDataManager.saveStages.Where(s => s.star == 5 && s.allStar == 5 && s.battleFlag == 2).ToList();
		Assert.Equal((19, 1), (won.Count, won[0].id));
		Assert.Equal((190, 5), (d.progress, d.clearCount));
	}

	[Fact]
	public void MoneyAndItemsThenTheTutorialResetKeepEverythingButProgress() {
		using var play = new Play(withServer: false).ToTitle();
		// Preset 1, clear preset 3, then money and items, then the tutorial reset, in that order.
		play.Do("debug.pushcheat1", "debug.pushClear3", "debug.pushMoneyAndItem", "debug.pushTutorial");
		SaveData d = Play.Reload();
		Assert.Equal((1000000, 50, 50, 50), (d.money, d.stockDaruma, d.stockKamameshi, d.stockYakimanju));
		// Only progress goes back, to StageSetSelect; clear count, stars and preset 1's unit in
		// slot 3 stay.
		Assert.Equal((int)ProgressPhase.StageSetSelect, d.progress);
		Assert.Equal((5, 19), (d.clearCount, GameDataManager.saveStages.Count(s => s.star == 5)));
		Assert.Equal(6, GameDataManager.saveUnits[3].unitId);
	}

	[Fact]
	public void TheAnimationSandboxPlaysOnceAndGoesBack() {
		using var play = new Play(withServer: false).ToTitle();
		Assert.Contains("scene: SandBox", play.Do("debug.pushAnimation", "wait 1"));
		// One play switches on every animation object and hides the start button.
		play.Do("animations.pushOneTime");
		var m = Play.Get<animations>();
		Assert.True(m.anims.All(a => a.activeSelf));
		Assert.False(m.startButton.activeSelf);
		Assert.Contains("scene: TitleScene", play.Do("animations.pushBack"));
	}

	[Fact]
	public void TheTweetTestWritesTheImageAndOpensTheWebShare() {
		using var play = new Play(withServer: false).ToTitle();
		// The single printed line starting with URL: is the opened share link.
		string url = play.Do("debug.pushTwitter").Split('\n').Single(l => l.StartsWith("URL: ")).Trim();
		Assert.StartsWith("URL: http://twitter.com/intent/tweet?text=", url);
		// Decoding everything after the first = gives the share text with its tags.
		Assert.Equal("グンマ海軍・大本営発表！攻略拠点 https://portal.example/product/gunma/ #最強グンマ海軍 #ちょゲつく ", WebUtility.UrlDecode(url.Substring(url.IndexOf('=') + 1)));
		// The share image is written into the save directory.
		Assert.True(File.Exists(Path.Combine(play.SaveDir, "twi1.png")));
	}

	// ---- Recording

	[Fact]
	public void RecordingFromTheOptionsSavesTheFlagsAndOpensTheShareView() {
		using var play = MainMenu();
		// Recording starts off; confirming and pushing record starts it and sets rec.
		Assert.Contains("recOnOffLabel: OFF", play.Do("OptionManager.recOptionButton"));
		Assert.Contains("Kamcord: recording", play.Do("OptionManager.pushRecConfirmButton", "OptionManager.pushRecButton"));
		Assert.True(GameDataManager.rec);
		// Reopening the options stops the recording and opens the share view; rec clears and
		// hasRec notes that a video is held.
		string shown = play.Do("OptionManager.recOptionButton", "wait 1");
		Assert.Contains("Kamcord: share view \"最強！グンマ海軍\" tweet \"最強！グンマ海軍 https://portal.example/product/gunma/ #最強グンマ海軍 #ちょゲつく\"", shown);
		Assert.Equal((false, true), (GameDataManager.rec, GameDataManager.hasRec));
		// The watch button then opens the watch view.
		Assert.Contains("Kamcord: watch view", play.Do("wait 1", "OptionManager.showRecMovieButton", "wait 1"));
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void AShareWithNoVideoShowsTheErrorAndRepeatedTapsAreIgnored() {
		using var play = MainMenu();
		// Two quick taps bring one share attempt, and with no video the error dialog shows.
		string shown = play.Do("OptionManager.uploadMovieButton", "OptionManager.uploadMovieButton", "wait 1");
		Assert.Single(shown.Split('\n'), l => l.StartsWith("Kamcord:"));
		Assert.Contains(@"dialogText: 投稿できる\n動画がありません。", shown);
	}

	[Fact]
	public void WhenRecordingTurnsUnsupportedTheFlagsClearAndTheButtonHides() {
		using var play = MainMenu();
		// Recording is started, then a held video is marked by hand.
		play.Do("OptionManager.recOptionButton", "OptionManager.pushRecButton");
		GameDataManager.hasRec = true;
		// Disabling the recorder shows the error dialog, clears rec and hasRec and sets
		// kamcordError.
		Assert.Contains(@"dialogText: 動画投稿機能でエラーが\n発生しました。", play.Do("Kamcord.SetEnabled false"));
		Assert.Equal((false, false, true), (GameDataManager.rec, GameDataManager.hasRec, MovieManager.kamcordError));
		// After the error is closed, the options show neither the record button nor its dialog.
		play.Do("OptionManager.pushErrorOKButton", "OptionManager.recOptionButton");
		var options = Play.Get<OptionManager>();
		Assert.False(options.recButton.activeSelf);
		Assert.False(options.recDialog.activeSelf);
	}

	[Fact]
	public void TheRecordingTestSceneRecordsSharesAndGoesBack() {
		using var play = new Play(withServer: false).ToTitle();
		Assert.Contains("scene: KamcordTest", play.Do("debug.pushMovieTest", "wait 1"));
		var m = Play.Get<MovieTestManager>();
		// After one second of recording the counter reads 1.0.
		play.Do("MovieTestManager.pushRecStartButton", "wait 1");
		Assert.Equal("1.0", m.CountTxt.text);
		Assert.Contains("Kamcord: share view \"テストタイトル\" tweet \"テスト投稿 #テスト\"", play.Do("MovieTestManager.pushRecStopButton"));
		Assert.True(m.RecStartButton.activeSelf);
		// Leaving for the title removes the recorder object, so Get finds none.
		Assert.Contains("scene: TitleScene", play.Do("MovieTestManager.pushBackButton", "wait 1"));
		Assert.Null(Play.Get<Kamcord>());
	}

	[Theory]
	[InlineData(true), InlineData(false)]
	public void TheResultUploadSharesTheStageTextOrShowsTheError(bool enabled) {
		using var play = MainMenu();
		// With recording on, the result scene shows the upload button.
		play.Do("OptionManager.recOptionButton", "OptionManager.pushRecButton");
		Application.LoadLevel("ResultScene");
		play.Do("wait 3");
		Assert.True(GameObject.Find("movieUploadButton").activeSelf);
		// In the false case the recorder is disabled before the upload tap.
		if (!enabled) play.Do("Kamcord.SetEnabled false");
		string shown = play.Do("ResultSceneManager.uploadMovieButton", "wait 1");
		if (enabled) Assert.Matches("Kamcord: share view .* tweet \"グンマ海軍・大本営発表！攻略拠点「.+」ヲ制圧セリ！  #最強グンマ海軍 #ちょゲつく\"", shown);
		else Assert.DoesNotContain("Kamcord: share", shown);
		// hasRec stays true only while the recorder is enabled.
		Assert.Equal(enabled, GameDataManager.hasRec);
	}

	// ---- Sharing

	[Theory]
	[InlineData(134, true), InlineData(135, false)]
	public void ATweetOver140CharactersIsDropped(int length, bool opens) {
		using var play = new Play(withServer: false).ToTitle();
		// The text is the message, a space, the link, a space, #, the tag and a space: 134 letters
		// give 134+1+1+1+2+1 = 140 characters and the share opens; 135 give 141 and nothing opens.
		SNSShare.GetInstance().TwitterShare(new string('a', length), "u", "t");
		Assert.Equal(opens ? new[] { "http://twitter.com/intent/tweet?text=" + new string('a', length) + "+u+%23t+" } : new string[0], EngineHost.OpenedURLs);
	}

	[Theory]
	[InlineData("twitter", "http://twitter.com/intent/tweet?text=hi+u+%23t+"), InlineData("line", "http://line.me/R/msg/text/?")]
	public void AScreenshotShareWaitsForTheFile(string app, string url) {
		using var play = new Play(withServer: false).ToTitle();
		SNSShare share = SNSShare.GetInstance();
		// Neither share writes its screenshot or opens a URL at once; after 0.1 seconds one file
		// exists and the URL has opened.
		if (app == "twitter") share.TwitterShareWithScreenshot("hi", "u", "t");
		else share.LineShareOnlyScreenshot();
		Assert.Empty(Directory.GetFiles(play.SaveDir, "screenshot_*.png"));
		Assert.Empty(EngineHost.OpenedURLs);
		play.Do("wait 0.1");
		Assert.Single(Directory.GetFiles(play.SaveDir, "screenshot_*.png"));
		Assert.Equal(new[] { url }, EngineHost.OpenedURLs);
	}

	// ---- Ads and tracking

	[Theory]
	[InlineData(true), InlineData(false)]
	public void AdsAndTrackingComeOnlyWithAUserIdAndLeaveWithTheTitle(bool withServer) {
		using var play = new Play(withServer);
		// Skipping the splash reaches the title; with the server the conversion, session, banner
		// and pop-up calls appear, and without it none do.
		string shown = play.Do("wait 2", "SplashSceneManager.skipPushed", "wait 5");
		string[] expected = { "device: OmotenashiUnity.sendConversion " + GameDataManager.user_id, "device: OmotenashiUnity.sendSession",
			"device: OmotenashiUnity.showAdAutoSize BANNER BOTTOM 3 1", "device: OmotenashiUnity.showAdAutoSize POPUP  1 1" };
		foreach (string line in expected) Assert.Equal(withServer, shown.Contains(line));
		// Leaving the title removes the banner and the pop-up.
		shown = play.Do("TitleSceneManager.pushStartButton");
		Assert.Equal(withServer, shown.Contains("device: (OmotenashiUnity.showAdAutoSize BANNER BOTTOM 3 1).remove"));
		Assert.Equal(withServer, shown.Contains("device: (OmotenashiUnity.showAdAutoSize POPUP  1 1).remove"));
	}

	[Fact]
	public void BannerAndIconsShareOneSlotAndThePopUpHasItsOwn() {
		using var play = new Play().ToTitle();
		// The top-left icon removes the banner, then shows; the pop-up removes the old pop-up,
		// then shows a new one; the bottom-right icon removes the top-left icon and the banner,
		// then shows.
		string shown = Capture(play, () => { OmoteManager.ShowTopLeftIcon(); OmoteManager.ShowPopUp(); OmoteManager.ShowBottomRightIcon(); });
		Assert.Equal(new[] {
			"device: (OmotenashiUnity.showAdAutoSize BANNER BOTTOM 3 1).remove", "device: OmotenashiUnity.showAdAutoSize VSCROLL_ICON TOP_LEFT 2 3",
			"device: (OmotenashiUnity.showAdAutoSize POPUP  1 1).remove", "device: OmotenashiUnity.showAdAutoSize POPUP  1 1",
			"device: (OmotenashiUnity.showAdAutoSize VSCROLL_ICON TOP_LEFT 2 3).remove", "device: (OmotenashiUnity.showAdAutoSize BANNER BOTTOM 3 1).remove",
			"device: OmotenashiUnity.showAdAutoSize VSCROLL_ICON BOTTOM_RIGHT 2 3" }, shown.Replace("\r", "").Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
	}

	static string Capture(Play play, System.Action action) {
		// The printed length is marked first, so only what the action prints is returned.
		int mark = play.Printed.Length;
		action();
		return play.Printed.Substring(mark);
	}

	[Fact]
	public void TheF5KeyCallsTheCamera() {
		using var play = new Play(withServer: false).ToTitle();
		EngineHost.PressKey(KeyCode.F5);
		Assert.Contains("device: OmotenashiUnityPictureActivity.callCamera", play.Do("wait 0.1"));
	}

	[Fact]
	public void TheIMobileAdShowsOnlyWithItsSettingsAtItsPositionAndHides() {
		using var play = new Play(withServer: false).ToTitle();
		// Without ShowParamsForIPhone nothing is shown or printed.
		Assert.Equal("", Capture(play, () => OmoteImobilePlugin.show("", "TOP_LEFT")));
		OmoteImobilePlugin.ShowParamsForIPhone = new OmoteImobilePlugin.Params(1, 2, 3);
		string shown = Capture(play, () => { OmoteImobilePlugin.show("", "TOP_LEFT"); OmoteImobilePlugin.show("", "nowhere"); OmoteImobilePlugin.hide(); });
		// An unknown position falls back to BOTTOM CENTER, and hide hides both ads in the order
		// shown; the back-references tie each hidden id to the ad shown.
		Assert.Matches(@"i-mobile ad (\d+) shown, spot 3 TOP LEFT\r?\n.*i-mobile ad (\d+) shown, spot 3 BOTTOM CENTER\r?\n.*ad \1 hidden\r?\n.*ad \2 hidden", shown);
	}

	// ---- Silent mode and volume

	// headset, silent switch, the game's mute: the volume.
	[Theory]
	[InlineData(false, false, false, 1f), InlineData(false, false, true, 0f), InlineData(false, true, false, 0f),
		InlineData(true, true, false, 1f), InlineData(true, false, true, 0f)]
	public void TheHeadsetWinsOverSilentModeAndMuteWinsOverBoth(bool headset, bool silent, bool mute, float volume) {
		using var play = new Play(withServer: false).ToTitle();
		GameDataManager.mute = mute;
		var device = Play.Get<Garvevik.MuteModeListener>();
		device.SetSilent(silent);
		device.SetHeadset(headset);
		Assert.Equal(volume, AudioListener.volume);
	}

	[Fact]
	public void BGMPlaysByNameAndFadesOutAndEffectsAskedInOneFrameBothPlay() {
		using var play = new Play(withServer: false).ToTitle();
		var sound = SoundManager.Instance;
		// An unknown BGM name throws ArgumentException.
		Assert.Throws<System.ArgumentException>(() => sound.PlayBGM("no such tune"));
		// A one-second fade has turned the BGM off by 1.1 seconds.
		sound.fadeOutBGM(1f);
		Assert.Contains("BGM: off", play.Do("wait 1.1"));
		sound.PlayBGM("bgm_gunma_01");
		sound.fadeOutBGM(1f);
		play.Do("wait 0.5");
		// A tune asked halfway through a fade plays, and is still playing after the rest of the
		// fade's time.
		Assert.Contains("BGM: bgm_gunma_00", play.Do("SoundManager.PlayBGM bgm_gunma_00", "wait 1"));
		Assert.True(sound.isPlayingBGM("bgm_gunma_00"));
		// Two effects asked in the same frame both play, each on its own source.
		sound.runSE(sound.hitAudioClip);
		sound.runSE(sound.missAudioClip);
		play.Do("wait 0.2");
		Assert.Equal(2, sound.seSources.Count(s => s.isPlaying && (s.clip == sound.hitAudioClip || s.clip == sound.missAudioClip)));
	}
}
