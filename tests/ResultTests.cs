/*
 * Sets the GameDataManager statics that a battle leaves behind, loads ResultScene and checks the
 * labels, the stored save, the stage stars and flags, and the scene that follows. Result() saves
 * progress first and then sets the battle values, because the scene reads progress from the save
 * while the rest comes from statics. Saved() reads the file back so that the checks cover what was
 * stored. Each test steps time with wait commands and presses the back button to move through the
 * count-up, the item captions and the exit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The result screen (ResultScene): what the battle stored becomes stars, money, stocks and progress.
public class ResultTests {
	// Stores what GameSceneManager.toResultScene stores, for a player at the given progress, and opens the result.
	static Play Result(int stage, int resultId, float killRate, int score = 0, int damaged = 0, int progress = 10, int kamameshi = 0, int manju = 0, int daruma = 0) {
		var play = new Play(withServer: false).ToTitle();
		GameDataManager.saveData.progress = progress;
		GameDataManager.Save();
		GameDataManager.stageId = stage;
		GameDataManager.resultId = resultId;
		GameDataManager.killRate = killRate;
		GameDataManager.score = score;
		GameDataManager.damagedShip = damaged;
		GameDataManager.getKamameshi = kamameshi;
		GameDataManager.getYakimanju = manju;
		GameDataManager.getDaruma = daruma;
		Application.LoadLevel("ResultScene");
		play.Do("wait 1");
		return play;
	}

	// The count-up, half a second a command, so that the bonus shows before it moves into the money.
	static string CountUp(Play play) => play.Do(Enumerable.Repeat("wait 0.5", 16).ToArray());

	/// <summary>
	/// Reads the stored save into saveData and returns it.
	/// </summary>
	static SaveData Saved() {
		GameDataManager.getSaveData();
		return GameDataManager.saveData;
	}

	[Fact]
	public void AClearCountsUpTheRewardsShowsTheItemAndReturnsToTheMainMenu() {
		// 100 percent on stage 1 gives five stars, a bonus of 500, and one kamameshi.
		using var play = Result(1, 0, 100, score: 1000, kamameshi: 1);
		string shown = CountUp(play);
		Assert.Contains("bonusLabel: 500", shown);
		// Money goes from 500 to 2000: the score of 1000 plus the bonus of 500.
		Assert.Contains("moneyLabel: 2000 G", shown);
		// The whole output is searched because the stock label is printed before the count-up
		// commands.
		Assert.Contains("kamameshiLabel: 01", play.Printed);
		SaveData saved = Saved();
		Assert.Equal(2000, saved.money);
		Assert.Equal(1, saved.stockKamameshi);
		// A clear at progress 10 saves progress 20 and sets resultNum to 2 for the main menu.
		Assert.Equal(20, saved.progress);
		Assert.Equal(2, GameDataManager.resultNum);
		Assert.Equal(5, GameDataManager.saveStages[1].star);
		Assert.Equal(2, GameDataManager.saveStages[1].battleFlag);
		// Leaving first shows the caption for the item won; pressing it leads on to the main menu.
		play.Do("ResultSceneManager.pushBackButton");
		Assert.True(GameObject.Find("GetItemCaptionPanelKamameshi").activeSelf);
		play.Do("ResultSceneManager.pushGetItemCaptionKamameshi", "wait 3");
		Assert.Equal("MainMenuScene", play.Scene);
		Assert.Empty(play.Errors);
	}

	// Stage 1's tiers: 20, 40, 60, 80 and 100 percent for 1 to 5 stars, bonus 100 a star; each sunk ship takes 20 off.
	[Theory]
	[InlineData(90f, 1, 0, 3, 300)]
	[InlineData(19f, 0, 0, 0, 0)]
	[InlineData(100f, 0, 1, 0, 0)]
	public void StarsAndBonusFollowTheKillRateTiers(float killRate, int damaged, int resultId, int stars, int bonus) {
		// With a zero score, money is 500 plus the bonus. 90 percent with one ship sunk counts as
		// 70, which is three stars and 300; 19 is below the first tier; a resultId of 1 earns
		// nothing even at 100.
		using var play = Result(1, resultId, killRate, damaged: damaged);
		Assert.Equal(500 + bonus, Saved().money);
		Assert.Equal(stars, GameDataManager.saveStages[1].star);
		Assert.Equal(stars, GameDataManager.saveStages[1].allStar);
		Assert.Contains("bonusLabel: " + bonus, CountUp(play));
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void MoneyStopsAtMaxMoney() {
		using var play = new Play(withServer: false).ToTitle();
		// The score of 1000 plus the bonus of 500 would carry money past MAX_MONEY, so it is
		// clamped there.
		GameDataManager.saveData.money = GameDataManager.MAX_MONEY - 10;
		GameDataManager.Save();
		GameDataManager.stageId = 1;
		GameDataManager.killRate = 100;
		GameDataManager.score = 1000;
		Application.LoadLevel("ResultScene");
		play.Do("wait 1");
		Assert.Equal(GameDataManager.MAX_MONEY, Saved().money);
		// The stored score is the battle score plus the bonus.
		Assert.Equal(1500, GameDataManager.saveData.score);
	}

	[Theory]
	[InlineData(1, 0, 50, 50, 1, false, "MainMenuScene")]
	[InlineData(1, 1, 10, 10, 1, false, "MainMenuScene")]
	[InlineData(11, 0, 110, 120, 4, true, "Ending1Scene")]
	[InlineData(19, 0, 190, 200, 1, true, "Ending2Scene")]
	public void AClearUnlocksTheNextStageAndLeadsToTheNextScene(int stage, int resultId, int progress, int newProgress, int resultNum, bool ending, string next) {
		// A clear at progress 50 leaves progress unchanged and a loss at 10 keeps 10. Clears of
		// stages 11 and 19 raise progress by 10, set the ending flag and go to the ending scenes.
		using var play = Result(stage, resultId, 100, progress: progress);
		Assert.Equal(newProgress, Saved().progress);
		Assert.Equal(resultNum, GameDataManager.resultNum);
		Assert.Equal(ending, GameDataManager.endingFlag);
		Assert.Equal(resultId == 0 ? 2 : 0, GameDataManager.saveStages[stage].battleFlag);
		// The first press cuts the count-up short and the second leaves.
		play.Do("ResultSceneManager.pushBackButton", "ResultSceneManager.pushBackButton", "wait 3");
		Assert.Equal(next, play.Scene);
		Assert.Empty(play.Errors);
	}

	[Fact]
	public void FiveStarsOnEveryStageOfTheFirstTierIsAnAllClearThatLeadsToTheTitle() {
		using var play = new Play(withServer: false).ToTitle();
		// Stages 2 through clearTable[0].min get five stars, and stage 1 earns its five in this
		// battle.
		for (int i = 2; i <= GameDataManager.clearTable[0].min; i++) GameDataManager.saveStages[i].star = 5;
		GameDataManager.saveData.progress = 120;
		GameDataManager.Save();
		GameDataManager.stageId = 1;
		GameDataManager.killRate = 100;
		Application.LoadLevel("ResultScene");
		play.Do("wait 8");
		Assert.True(GameDataManager.allClearFlag);
		Assert.Equal(5, GameDataManager.resultNum);
		SaveData saved = Saved();
		Assert.Equal(1, saved.clearCount);
		// The all-clear raises clearCount to 1 and progress from 120 to 160.
		Assert.Equal(160, saved.progress);
		play.Do("ResultSceneManager.pushBackButton", "wait 3");
		Assert.Equal("TitleScene", play.Scene);
	}

	[Fact]
	public void APressDuringTheCountUpShowsTheTotalsAtOnceAndTheNextPressLeaves() {
		using var play = Result(1, 0, 100, score: 5000);
		play.Do("wait 3");
		string shown = play.Do("ResultSceneManager.pushBackButton");
		// Money becomes 500 plus the score of 5000 plus the bonus of 500, and the score label
		// falls to 0 once its value has moved into money.
		Assert.Contains("moneyLabel: 6000 G", shown);
		Assert.Contains("scoreLabel: 0", shown);
		Assert.Equal("ResultScene", play.Scene);
		play.Do("ResultSceneManager.pushBackButton", "wait 3");
		Assert.Equal("MainMenuScene", play.Scene);
	}

	[Fact]
	public void EachItemCaptionShowsInTurnAndTheStocksAreSaved() {
		// The captions come in the order manju, kamameshi, daruma, whatever the order of the
		// arguments.
		using var play = Result(1, 0, 100, manju: 2, kamameshi: 1, daruma: 3);
		play.Do("wait 8", "ResultSceneManager.pushBackButton");
		Assert.True(GameObject.Find("GetItemCaptionPanelManju").activeSelf);
		play.Do("ResultSceneManager.pushGetItemCaptionManju");
		Assert.True(GameObject.Find("GetItemCaptionPanelKamameshi").activeSelf);
		play.Do("ResultSceneManager.pushGetItemCaptionKamameshi");
		Assert.True(GameObject.Find("GetItemCaptionPanelDaruma").activeSelf);
		play.Do("ResultSceneManager.pushGetItemCaptionDaruma", "wait 3");
		Assert.Equal("MainMenuScene", play.Scene);
		SaveData saved = Saved();
		Assert.Equal((1, 2, 3), (saved.stockKamameshi, saved.stockYakimanju, saved.stockDaruma));
	}

	[Fact]
	public void TheShareButtonTweetsTheClearWithTheStagePicture() {
		using var play = Result(1, 0, 100);
		play.Do("wait 3");
		Assert.True(GameObject.Find("twitterButton").activeSelf);
		string shown = play.Do("ResultSceneManager.pushTwitterButton", "wait 1");
		Assert.Contains("URL: http://twitter.com/intent/tweet?text=", shown);
		Assert.Contains(WWW.EscapeURL(GameDataManager.stageTable[1].stageName), shown);
		// Sharing writes one picture into the save folder.
		Assert.Single(Directory.GetFiles(play.SaveDir, "twi*.png"));
		Assert.Empty(play.Errors);
	}
}
