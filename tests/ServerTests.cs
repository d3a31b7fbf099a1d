/*
 * Exercises sign-up and save transfer through the title screen, with Play driving each scene by
 * scripted steps and reading labels back. Send and Receive wrap the two transfer dialogs, so one
 * run can issue a code and password and another run can redeem them. DataTests.Dump snapshots the
 * save as text, and comparing snapshots across Restart shows what persisted.
 */
using UnityEngine;
using Xunit;

public class ServerTests {
	/// <summary>
	/// Expected notifLabel texts: Success after a good receive, and the other two as theory data
	/// for the failed cases.
	/// </summary>
	const string Success = "引き継ぎに成功しました！";
	const string NoCodeOrPass = "引き継ぎコードとパスワードの\n\n両方を入力して下さい。";
	const string WrongPass = "引き継ぎコードかパスワードが違います。"; // the server stand-in's message

	// The title's "send" dialog: gives the relation code and password that the server issued.
	static (string code, string pass) Send(Play play) {
		play.Do("HikitugiManager.showHikitugiDialog", "HikitugiManager.pushHikitsugiSendButton", "HikitugiManager.pushHikitsugiSend1OKButton", "wait 1");
		return (Play.Label("hikitsugiSendCodeLabel"), Play.Label("hikitsugiSendPassLabel"));
	}

	// The title's "receive" dialogs: type the code and password, then confirm.
	static string Receive(Play play, string code, string pass) => play.Do("HikitugiManager.showHikitugiDialog",
		"HikitugiManager.pushHikitsugiInputButton", "HikitugiManager.pushHikitugiInputDialog1HikituguButton",
		"type hikitsugiInputCodeLabel " + code, "type hikitsugiInputPassLabel " + pass, "HikitugiManager.pushHikitsugiInputDialog2OKButton", "wait 1");

	[Fact]
	public void AFirstStartSignsUpAndTheTitleShowsTheStoredId() {
		using var play = new Play().ToTitle();
		string id = GameDataManager.user_id;
		Assert.Matches(@"^\d{9}$", id);
		// The label splits the nine digits in threes, so id 123456789 shows as "ID: 123 456 789".
		string shown = "ID: " + id.Substring(0, 3) + " " + id.Substring(3, 3) + " " + id.Substring(6);
		Assert.Equal(shown, Play.Label("userIdLabel"));
		using var again = DataTests.Restart(play, withServer: true).ToTitle();
		Assert.Equal(id, GameDataManager.user_id);
		Assert.Equal(shown, Play.Label("userIdLabel"));
	}

	[Fact]
	public void WithNoServerTheTitleShowsGuestAndStoresNoId() {
		using var play = new Play(withServer: false).ToTitle();
		Assert.Equal("Guest", Play.Label("userIdLabel"));
		// Even with no server, the loading overlay must end hidden at the title.
		Assert.False(Play.Get<TitleSceneManager>().loading.activeSelf);
		using var again = DataTests.Restart(play);
		Assert.Equal("", GameDataManager.user_id);
	}

	[Fact]
	public void SendThenReceiveOnAFreshInstallRestoresTheSave() {
		string saved;
		(string code, string pass) sent;
		using (var first = new Play().ToTitle()) {
			DataTests.Change();
			sent = Send(first);
			saved = DataTests.Dump();
		}
		// Both values must be non-empty and made only of word characters.
		Assert.Matches(@"^\w+$", sent.code + sent.pass);
		using var fresh = new Play().ToTitle();
		Assert.NotEqual(saved, DataTests.Dump());
		// All three flags are set first so the check after Receive proves that a successful
		// transfer clears them.
		GameDataManager.isNewStage = GameDataManager.endingFlag = GameDataManager.allClearFlag = true;
		Assert.Contains("notifLabel: " + Success, Receive(fresh, sent.code, sent.pass));
		Assert.False(Play.Get<HikitugiManager>().hikitsugiInputDialog2.activeSelf);
		Assert.Equal((false, false, false), (GameDataManager.isNewStage, GameDataManager.endingFlag, GameDataManager.allClearFlag));
		using var again = DataTests.Restart(fresh, withServer: true).ToTitle();
		Assert.Equal(saved, DataTests.Dump());
	}

	[Theory]
	[InlineData("code", "wrong", WrongPass)]
	[InlineData("", "pass", NoCodeOrPass)]
	public void AFailedReceiveShowsItsNoticeAndKeepsTheSave(string code, string pass, string notice) {
		using var play = new Play().ToTitle();
		var sent = Send(play);
		string saved = DataTests.Dump();
		// The words "code" and "pass" stand for the values Send issued, so the first row tries the
		// right code with a wrong password and the second an empty code with the right password.
		Receive(play, code == "code" ? sent.code : code, pass == "pass" ? sent.pass : pass);
		Assert.Equal(notice, Play.Label("notifLabel"));
		// On failure the input dialog stays open, and the save dump must match the one taken
		// before.
		Assert.True(Play.Get<HikitugiManager>().hikitsugiInputDialog2.activeSelf);
		Assert.False(Play.Get<TitleSceneManager>().loading.activeSelf);
		Assert.Equal(saved, DataTests.Dump());
	}
}
