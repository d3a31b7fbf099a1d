/*
 * Checks the game's data layer: the tables loaded at start, the save's round trip over a restart,
 * the first-start wipe and the fallback when a stored value fails to decrypt. Dump serialises the
 * player record, units and stages into one JSON string so a whole save compares in one assertion.
 * Restart flushes PlayerPrefs and builds a new Play on the same save directory. Change alters
 * every part of the save, so a round trip cannot pass by loading the starter data again.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class DataTests {
	/// <summary>
	/// System.Text.Json writes only properties unless IncludeFields is set, so this lets public
	/// fields of the save records appear in the dump.
	/// </summary>
	static readonly JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };

	// The save as GameDataManager holds it: player record, units and stages.
	internal static string Dump() => JsonSerializer.Serialize(new object[] { GameDataManager.saveData, GameDataManager.saveUnits, GameDataManager.saveStages }, fields);

	// The player quits (the engine writes PlayerPrefs, as Program.Main does at its end) and starts the game again.
	internal static Play Restart(Play play, bool withServer = false) {
		PlayerPrefs.Save();
		// The new Play reuses play.SaveDir, so it starts from what the first one stored.
		return new Play(withServer, play.SaveDir);
	}

	// A save that differs from the starter data in every part.
	internal static void Change() {
		SaveData d = GameDataManager.saveData;
		d.money = 12345; d.stockDaruma = 3; d.stockKamameshi = 4; d.stockYakimanju = 5;
		d.stockSecretWeaponBomb = 6; d.stockSecretWeaponPlane = 7; d.stockSecretWeaponAtk = 8; d.stockSecretWeaponDif = 9; d.stockSecretWeaponHeal = 10;
		d.clearCount = 1; d.progress = 9; d.customizeFlag = 1; d.score = 9876543210L;
		// Slot 3 is checked again after a broken player record, to show the units still read.
		GameDataManager.saveUnits[3] = new SaveUnit { id = 3, unitId = 1, unitNameId = 2, atk = 2, dif = 3, spd = 4 };
		GameDataManager.saveStages[4].star = 3;
		GameDataManager.saveStages[4].allStar = 3;
		GameDataManager.saveStages[4].battleFlag = 1;
	}

	[Fact]
	public void AFreshStartLoadsTheTablesWithTheIdsTheScenesLookUp() {
		using var play = new Play(withServer: false).ToTitle();
		Assert.Empty(play.Errors);
		Assert.Equal(44100, AudioSettings.outputSampleRate); // the last line of GameDataManager.Awake
		// Ids run from 0 with no gap, so a scene can index each table by id.
		Assert.Equal(Enumerable.Range(0, 12), GameDataManager.unitTable.Select(u => u.id));
		Assert.Equal(Enumerable.Range(0, 12), GameDataManager.enemyUnitTable.Select(u => u.id));
		Assert.Equal(Enumerable.Range(0, 20), GameDataManager.stageTable.Select(s => s.id));
		foreach (StageData s in GameDataManager.stageTable) {
			// Every stage has exactly phaseNum phase rows and at least one enemy row.
			Assert.Equal(s.phaseNum, GameDataManager.phaseTable.Count(p => p.stage == s.id));
			Assert.Contains(GameDataManager.enemyTable, e => e.stage_id == s.id);
		}
		// At least five names for each class a ship can be built in, enough for a fleet of five
		// ships all of one class.
		foreach (int unit in new[] { 0, 3, 6 }) Assert.True(GameDataManager.nameTable.Count(n => n.unitId == unit) >= 5);
		Assert.Equal(new[] { 3, 6, 6 }, new[] { 6, 11, 12 }.Select(i => GameDataManager.nameTable[i].unitId));
		Assert.Equal(6, GameDataManager.spTable.Length);
		Assert.Equal(Enumerable.Range(0, 5), GameDataManager.swTable.Select(s => s.id));
		// Each weapon's upgtgt points to the next level and its last row holds 0; the ten bomb
		// rows give 1 to 9 then 0.
		foreach (int[] levels in new[] {
			GameDataManager.swBombTable.Select(s => s.upgtgt).ToArray(), GameDataManager.swHealTable.Select(s => s.upgtgt).ToArray(),
			GameDataManager.swAtkTable.Select(s => s.upgtgt).ToArray(), GameDataManager.swDifTable.Select(s => s.upgtgt).ToArray(),
			GameDataManager.swPlaneTable.Select(s => s.upgtgt).ToArray() })
			Assert.Equal(Enumerable.Range(1, levels.Length - 1).Append(0), levels);
		Assert.Equal((10, 6), (GameDataManager.swBombTable.Length, GameDataManager.swHealTable.Length));
		Assert.All(GameDataManager.operatorTable.Take(25), o => Assert.Equal(-1, o.stageId));
		Assert.Equal(32, GameDataManager.fukidashiTable.Length);
		Assert.Equal(5, GameDataManager.clearTable.Length);
		Assert.Equal(10, GameDataManager.resultTxtTable.Length);
		Assert.NotEmpty(((TextAsset)Resources.Load("Documents/stufTxt")).text);
		for (int i = 0; i < 5; i++) Assert.IsType<Texture2D>(Resources.Load("Img/twi" + i));
		// A phone whose locale writes decimals with a comma reads the tables the same.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		SingletonMonoBehaviour<GameDataManager>.Instance.initialRead();
		Assert.Equal(0.1f, GameDataManager.enemyTable[0].posY);
	}

	[Fact]
	public void SaveKeepsMoneyStocksUnitsAndStagesOverARestart() {
		using var play = new Play(withServer: false).ToTitle();
		Change();
		// Saved, dumped, restarted and brought back to the title: the two dumps must match exactly
		// and no save error is flagged.
		GameDataManager.Save();
		string saved = Dump();
		using var again = Restart(play).ToTitle();
		Assert.Equal(saved, Dump());
		Assert.False(GameDataManager.hasSaveDataError);
	}

	[Fact]
	public void AFirstStartWipesWhatWasStoredAndSetsTheKey() {
		using var play = new Play().ToTitle();
		string oldId = GameDataManager.user_id;
		Change();
		GameDataManager.Save();
		// Storing 0 under INI_KEY marks the next start as a first start.
		ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc(GameDataManager.INI_KEY, 0);
		using var again = Restart(play, withServer: true);
		// The first start sets the key back to 1 and wipes storage: before the title the user id
		// is empty, money is 1000 and no units are held.
		Assert.Equal(1, GameDataManager.readEncInt(GameDataManager.INI_KEY, 0));
		Assert.Equal("", GameDataManager.user_id);
		Assert.Equal(1000, GameDataManager.saveData.money);
		Assert.Empty(GameDataManager.saveUnits);
		// Reaching the title with the server brings a new user id and money of 500.
		again.ToTitle();
		Assert.NotEqual(oldId, GameDataManager.user_id);
		Assert.Equal(500, GameDataManager.saveData.money);
	}

	[Fact]
	public void AValueThatDoesNotDecryptFallsBackAndShowsTheBrokenDataNotice() {
		using var play = new Play(withServer: false).ToTitle();
		Change();
		GameDataManager.Save();
		// The player record's stored value is replaced by one that does not decrypt.
		PlayerPrefs.SetString("playerSaveKey", Convert.ToBase64String(new byte[40]));
		// A first-start flag that does not decrypt wipes nothing.
		PlayerPrefs.SetString(GameDataManager.INI_KEY, Convert.ToBase64String(new byte[40]));
		using var again = Restart(play);
		// Only the broken record falls back: money reads 1000 and the error flag is set.
		Assert.True(GameDataManager.hasSaveDataError);
		Assert.Equal(1000, GameDataManager.saveData.money);
		Assert.Equal(3, GameDataManager.saveUnits[3].id); // the rest of the save still reads
		// After the splash is skipped the broken data dialog is printed.
		Assert.Contains("brokenDialogLabel: データが破損しています。", again.Do("wait 2", "SplashSceneManager.skipPushed"));
	}
}
