/*
 * Checks that a new player gets from splash to title with version and ID shown, and that each
 * named scene loads by itself without logged errors.
 */
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void ANewPlayerReachesTheTitleWithVersionAndId() {
		using var play = new Play();
		// Do returns the shown state as text lines such as "scene: TitleScene", which the asserts
		// below search.
		string shown = play.Do("wait 2", "SplashSceneManager.skipPushed", "wait 3");
		Assert.Contains("scene: TitleScene", shown);
		Assert.Contains("versionLabel: Version 1.0.5", shown);
		Assert.Matches(@"userIdLabel: ID: \d{3} \d{3} \d{3}", shown);
		Assert.Empty(play.Errors);
	}

	[Theory]
	[InlineData("SplashScene"), InlineData("TitleScene"), InlineData("OkotowariScene"), InlineData("OpeningScene1"),
		InlineData("OpeningScene2"), InlineData("MainMenuScene"), InlineData("StageScene"), InlineData("GameScene"),
		InlineData("ResultScene"), InlineData("CustomizeScene"), InlineData("Ending1Scene"), InlineData("Ending2Scene"),
		InlineData("Ending3Scene"), InlineData("Ending4Scene"), InlineData("KamcordTest"), InlineData("SandBox")]
	public void EachSceneLoadsThroughItsBuilder(string scene) {
		using var play = new Play(withServer: false).ToTitle();
		Application.LoadLevel(scene);
		// One wait step lets the load finish before the scene name is read.
		play.Do("wait 1");
		Assert.Equal(scene, play.Scene);
		Assert.Empty(play.Errors);
	}
}
