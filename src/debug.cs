/*
 * Backs a debug panel whose public methods are wired to buttons. They show or hide DebugWindow,
 * fade to test or ending scenes through FadeManager, share a bundled image to Twitter, or
 * overwrite GameDataManager's static save data with preset money, items, units or stage progress.
 * Each preset handler first calls SoundManager.Instance.runOkButtonSE and TapParticle.pushButton.
 * It then assigns fields on GameDataManager.saveData and replaces the saveUnits or saveStages
 * array. It ends with GameDataManager.Save, so every field set before that call is included in the
 * one save.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Holds no save state of its own; the handlers act on GameDataManager's static fields, which stay
/// changed in memory even if Save is never reached.
/// </summary>
public class debug : MonoBehaviour {

	/// <summary>
	/// Shown by pushDebugButton and hidden by pushDebugCloseButton; if it is left unassigned, both
	/// handlers fail on a null reference.
	/// </summary>
	public GameObject DebugWindow;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/*
	 * DebugBoxを表示する
	 */
	public void pushDebugButton(){
		DebugWindow.SetActive (true);
	}

	/*
	 * DebugBoxを非表示
	 */
	public void pushDebugCloseButton(){
		DebugWindow.SetActive (false);
	}
	#region アニメーション
	/*
	 * SandBoxシーンに遷移
	 */
	public void pushAnimation(){
		// The scene is named by a string, so renaming the SandBox scene breaks this button without
		// any compile error; 0.25 is the same second argument every scene button here passes.
		FadeManager.Instance.LoadLevel ("SandBox", 0.25f);
	}
	#endregion
	
	#region 動画保存
	/*
	 * 動画保存したシーンに遷移
	 */
	public void pushMovieTest(){
		//既存のKamcordを削除(Kamcordは重複が許されない為)
		Destroy(FindObjectOfType<Kamcord>().gameObject);
		// Destroy only takes effect at the end of the frame, so the old Kamcord object still
		// exists while this load starts; if no Kamcord is present, FindObjectOfType returns null
		// and the line above throws before reaching here.
		FadeManager.Instance.LoadLevel ("KamcordTest", 0.25f);
	}
	#endregion
	#region エンディング
	/// <summary>
	/// Jumps straight to Ending1Scene with the same 0.25 fade, leaving save data as it is.
	/// </summary>
	public void pushEnding1(){
		FadeManager.Instance.LoadLevel ("Ending1Scene", 0.25f);
	}
	/// <summary>
	/// Same as pushEnding1 but loads Ending2Scene.
	/// </summary>
	public void pushEnding2(){
		FadeManager.Instance.LoadLevel ("Ending2Scene", 0.25f);
	}
	#endregion

	#region チート
	/// <summary>
	/// Shared by every pushcheat handler. It sets money and the three item stocks but does not call
	/// Save; the caller's GameDataManager.Save at its end writes them.
	/// </summary>
	private void setUserData(){
		GameDataManager.saveData.money = 500000;

		GameDataManager.saveData.stockDaruma = 15;
		GameDataManager.saveData.stockKamameshi = 15;
		GameDataManager.saveData.stockYakimanju = 15;
	}

	/// <summary>
	/// Has no body, so the setCheatStage call in each pushcheat handler has no effect.
	/// </summary>
	private void setCheatStage(){
	}

	/// <summary>
	/// Preset 0 sets every secret weapon stock to 0 and fills three unit slots. The last two slots
	/// are empty, with -1 in id, unitId and unitNameId.
	/// </summary>
	public void pushcheat0(){
		SoundManager.Instance.runOkButtonSE ();
		// The TapParticle is searched for on every press; if the scene has none, FindObjectOfType
		// returns null and this call throws before any save data is touched.
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 0;
		GameDataManager.saveData.stockSecretWeaponHeal = 0;
		GameDataManager.saveData.stockSecretWeaponAtk = 0;
		GameDataManager.saveData.stockSecretWeaponDif = 0;
		GameDataManager.saveData.stockSecretWeaponPlane = 0;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 3;
		saveUnit0.unitNameId = 6;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 6;
		saveUnit1.unitNameId = 12;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 6;
		saveUnit2.unitNameId = 13;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = -1;
		saveUnit3.unitId = -1;
		saveUnit3.unitNameId = -1;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = -1;
		saveUnit4.unitId = -1;
		saveUnit4.unitNameId = -1;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		// Exchange sort over the five slots. For each i, a later slot j with a real id (not -1) is
		// swapped into i when slot i is empty or has the larger unitId / 3 group. Real units
		// therefore end up ahead of empty slots, ordered by group. Integer division puts unitIds 0
		// to 2 in group 0, 3 to 5 in group 1 and 6 to 8 in group 2. Here the groups are 1, 2, 2
		// and the empty slots are already last, so nothing moves. Equal groups can change places,
		// since the swaps are not stable.
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
					if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
						SaveUnit tmp = saveUnits [i];
						saveUnits [i] = saveUnits [j];
						saveUnits [j] = tmp;
					}
				}
			}
		}
		// Replaces the whole saveUnits array rather than editing it, so any previously held units
		// are discarded.
		GameDataManager.saveUnits = saveUnits;
		// Save runs after both saveData and saveUnits are set, so one call covers the stock
		// changes and the new unit array.
		GameDataManager.Save ();
	}

	/// <summary>
	/// Preset 1 gives one Bomb and one Heal stock and fills all five slots. Their unitIds 0, 3, 3,
	/// 6, 6 fall in groups 0, 1, 1, 2, 2, so the sort below leaves them in place.
	/// </summary>
	public void pushcheat1(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 1;
		GameDataManager.saveData.stockSecretWeaponHeal = 1;
		GameDataManager.saveData.stockSecretWeaponAtk = 0;
		GameDataManager.saveData.stockSecretWeaponDif = 0;
		GameDataManager.saveData.stockSecretWeaponPlane = 0;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 0;
		saveUnit0.unitNameId = 0;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 3;
		saveUnit1.unitNameId = 6;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 3;
		saveUnit2.unitNameId = 7;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = 3;
		saveUnit3.unitId = 6;
		saveUnit3.unitNameId = 11;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = 4;
		saveUnit4.unitId = 6;
		saveUnit4.unitNameId = 12;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		// Same slot sort as in pushcheat0; with no -1 slots, only the unitId / 3 comparison can
		// swap entries.
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
					if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
						SaveUnit tmp = saveUnits [i];
						saveUnits [i] = saveUnits [j];
						saveUnits [j] = tmp;
					}
				}
			}
		}
		GameDataManager.saveUnits = saveUnits;
		GameDataManager.Save ();
	}
	
	/// <summary>
	/// Preset 2 gives two Bomb and two Heal stocks. Each unitId sits one above preset 1 (1, 4, 4,
	/// 7, 7), which keeps groups 0, 1, 1, 2, 2 because 1/3 = 0, 4/3 = 1 and 7/3 = 2.
	/// </summary>
	public void pushcheat2(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 2;
		GameDataManager.saveData.stockSecretWeaponHeal = 2;
		GameDataManager.saveData.stockSecretWeaponAtk = 0;
		GameDataManager.saveData.stockSecretWeaponDif = 0;
		GameDataManager.saveData.stockSecretWeaponPlane = 0;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 1;
		saveUnit0.unitNameId = 0;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 4;
		saveUnit1.unitNameId = 6;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 4;
		saveUnit2.unitNameId = 7;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = 3;
		saveUnit3.unitId = 7;
		saveUnit3.unitNameId = 11;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = 4;
		saveUnit4.unitId = 7;
		saveUnit4.unitNameId = 12;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
					if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
						SaveUnit tmp = saveUnits [i];
						saveUnits [i] = saveUnits [j];
						saveUnits [j] = tmp;
					}
				}
			}
		}
		GameDataManager.saveUnits = saveUnits;
		GameDataManager.Save ();
	}

	#region cheat3
	/// <summary>
	/// Preset 3 differs from preset 2 only in a Heal stock of 3 and unitIds 5 and 8 for the last
	/// four slots. Since 5/3 = 1 and 8/3 = 2, the groups and the sort result are unchanged.
	/// </summary>
	public void pushcheat3(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 2;
		GameDataManager.saveData.stockSecretWeaponHeal = 3;
		GameDataManager.saveData.stockSecretWeaponAtk = 0;
		GameDataManager.saveData.stockSecretWeaponDif = 0;
		GameDataManager.saveData.stockSecretWeaponPlane = 0;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 1;
		saveUnit0.unitNameId = 0;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 5;
		saveUnit1.unitNameId = 6;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 5;
		saveUnit2.unitNameId = 7;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = 3;
		saveUnit3.unitId = 8;
		saveUnit3.unitNameId = 11;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = 4;
		saveUnit4.unitId = 8;
		saveUnit4.unitNameId = 12;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
					if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
						SaveUnit tmp = saveUnits [i];
						saveUnits [i] = saveUnits [j];
						saveUnits [j] = tmp;
					}
				}
			}
		}
		GameDataManager.saveUnits = saveUnits;
		GameDataManager.Save ();
	}
	#endregion cheat3
	#region cheat4
	/// <summary>
	/// Preset 4 moves the first slot to unitId 2, still group 0 because 2/3 = 0. It is the first
	/// preset to give Atk and Dif stocks, one each.
	/// </summary>
	public void pushcheat4(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 3;
		GameDataManager.saveData.stockSecretWeaponHeal = 4;
		GameDataManager.saveData.stockSecretWeaponAtk = 1;
		GameDataManager.saveData.stockSecretWeaponDif = 1;
		GameDataManager.saveData.stockSecretWeaponPlane = 0;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 2;
		saveUnit0.unitNameId = 0;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 5;
		saveUnit1.unitNameId = 6;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 5;
		saveUnit2.unitNameId = 7;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = 3;
		saveUnit3.unitId = 8;
		saveUnit3.unitNameId = 11;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = 4;
		saveUnit4.unitId = 8;
		saveUnit4.unitNameId = 12;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
					if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
						SaveUnit tmp = saveUnits [i];
						saveUnits [i] = saveUnits [j];
						saveUnits [j] = tmp;
					}
				}
			}
		}
		GameDataManager.saveUnits = saveUnits;
		GameDataManager.Save ();
	}
	#endregion cheat4
	#region cheat5
	/// <summary>
	/// Uses the same units as preset 4; only the stocks change, to 5 Bomb, 5 Heal and 1 each of
	/// Atk, Dif and Plane.
	/// </summary>
	public void pushcheat5(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 5;
		GameDataManager.saveData.stockSecretWeaponHeal = 5;
		GameDataManager.saveData.stockSecretWeaponAtk = 1;
		GameDataManager.saveData.stockSecretWeaponDif = 1;
		GameDataManager.saveData.stockSecretWeaponPlane = 1;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 2;
		saveUnit0.unitNameId = 0;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 5;
		saveUnit1.unitNameId = 6;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 5;
		saveUnit2.unitNameId = 7;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = 3;
		saveUnit3.unitId = 8;
		saveUnit3.unitNameId = 11;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = 4;
		saveUnit4.unitId = 8;
		saveUnit4.unitNameId = 12;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
						if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
							SaveUnit tmp = saveUnits [i];
							saveUnits [i] = saveUnits [j];
							saveUnits [j] = tmp;
						}
				}
			}
		}
		GameDataManager.saveUnits = saveUnits;
		GameDataManager.Save ();
	}
	#endregion cheat5
	#region cheat6
	/// <summary>
	/// Same units as presets 4 and 5 with larger stocks of 9 Bomb, 5 Heal, 3 Atk, 3 Dif and 1
	/// Plane; pushcheat7 and pushcheat8 repeat these stocks.
	/// </summary>
	public void pushcheat6(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 9;
		GameDataManager.saveData.stockSecretWeaponHeal = 5;
		GameDataManager.saveData.stockSecretWeaponAtk = 3;
		GameDataManager.saveData.stockSecretWeaponDif = 3;
		GameDataManager.saveData.stockSecretWeaponPlane = 1;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 2;
		saveUnit0.unitNameId = 0;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 5;
		saveUnit1.unitNameId = 6;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 5;
		saveUnit2.unitNameId = 7;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = 3;
		saveUnit3.unitId = 8;
		saveUnit3.unitNameId = 11;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = 4;
		saveUnit4.unitId = 8;
		saveUnit4.unitNameId = 12;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
					if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
						SaveUnit tmp = saveUnits [i];
						saveUnits [i] = saveUnits [j];
						saveUnits [j] = tmp;
					}
				}
			}
		}
		GameDataManager.saveUnits = saveUnits;
		GameDataManager.Save ();
	}
	#endregion cheat6
	#region cheat7
	/// <summary>
	/// All five slots use unitId 5 with unitNameIds 6 to 10. Every unit is therefore in group 1 and
	/// the sort below swaps nothing.
	/// </summary>
	public void pushcheat7(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 9;
		GameDataManager.saveData.stockSecretWeaponHeal = 5;
		GameDataManager.saveData.stockSecretWeaponAtk = 3;
		GameDataManager.saveData.stockSecretWeaponDif = 3;
		GameDataManager.saveData.stockSecretWeaponPlane = 1;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 5;
		saveUnit0.unitNameId = 6;
		// Set before the += below, so slot 0 ends at atk 2 + 12 = 14. The other slots end at
		// whatever atk a new SaveUnit starts with, plus 12.
		saveUnit0.atk = 2;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 5;
		saveUnit1.unitNameId = 7;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 5;
		saveUnit2.unitNameId = 8;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = 3;
		saveUnit3.unitId = 5;
		saveUnit3.unitNameId = 9;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = 4;
		saveUnit4.unitId = 5;
		saveUnit4.unitNameId = 10;
		// These are increments, so each slot's final atk, dif and spd depend on SaveUnit's initial
		// values plus 12, 12 and 2.
		saveUnit0.atk += 12;
		saveUnit0.dif += 12;
		saveUnit0.spd += 2;
		saveUnit1.atk += 12;
		saveUnit1.dif += 12;
		saveUnit1.spd += 2;
		saveUnit2.atk += 12;
		saveUnit2.dif += 12;
		saveUnit2.spd += 2;
		saveUnit3.atk += 12;
		saveUnit3.dif += 12;
		saveUnit3.spd += 2;
		saveUnit4.atk += 12;
		saveUnit4.dif += 12;
		saveUnit4.spd += 2;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
					if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
						SaveUnit tmp = saveUnits [i];
						saveUnits [i] = saveUnits [j];
						saveUnits [j] = tmp;
					}
				}
			}
		}
		GameDataManager.saveUnits = saveUnits;
		GameDataManager.Save ();
	}
	#endregion cheat7
	#region cheat8
	/// <summary>
	/// Identical to pushcheat7 except the bonuses are doubled to +24 atk, +24 dif and +4 spd, so
	/// slot 0 reaches atk 2 + 24 = 26.
	/// </summary>
	public void pushcheat8(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		setUserData();
		setCheatStage();
		
		GameDataManager.saveData.stockSecretWeaponBomb = 9;
		GameDataManager.saveData.stockSecretWeaponHeal = 5;
		GameDataManager.saveData.stockSecretWeaponAtk = 3;
		GameDataManager.saveData.stockSecretWeaponDif = 3;
		GameDataManager.saveData.stockSecretWeaponPlane = 1;
		SaveUnit saveUnit0 = new SaveUnit ();
		saveUnit0.id = 0;
		saveUnit0.unitId = 5;
		saveUnit0.unitNameId = 6;
		saveUnit0.atk = 2;
		SaveUnit saveUnit1 = new SaveUnit ();
		saveUnit1.id = 1;
		saveUnit1.unitId = 5;
		saveUnit1.unitNameId = 7;
		SaveUnit saveUnit2 = new SaveUnit ();
		saveUnit2.id = 2;
		saveUnit2.unitId = 5;
		saveUnit2.unitNameId = 8;
		SaveUnit saveUnit3 = new SaveUnit ();
		saveUnit3.id = 3;
		saveUnit3.unitId = 5;
		saveUnit3.unitNameId = 9;
		SaveUnit saveUnit4 = new SaveUnit ();
		saveUnit4.id = 4;
		saveUnit4.unitId = 5;
		saveUnit4.unitNameId = 10;
		saveUnit0.atk += 24;
		saveUnit0.dif += 24;
		saveUnit0.spd += 4;
		saveUnit1.atk += 24;
		saveUnit1.dif += 24;
		saveUnit1.spd += 4;
		saveUnit2.atk += 24;
		saveUnit2.dif += 24;
		saveUnit2.spd += 4;
		saveUnit3.atk += 24;
		saveUnit3.dif += 24;
		saveUnit3.spd += 4;
		saveUnit4.atk += 24;
		saveUnit4.dif += 24;
		saveUnit4.spd += 4;
		SaveUnit[] saveUnits = new SaveUnit[] {saveUnit0,saveUnit1,saveUnit2,saveUnit3,saveUnit4};
		for (int i=0; i<saveUnits.Length-1; ++i) {
			for (int j=i+1; j<saveUnits.Length; ++j) {
				if (saveUnits [j].id != -1) {
					if (saveUnits [i].unitId / 3 > saveUnits [j].unitId / 3 || saveUnits [i].id == -1) {
						SaveUnit tmp = saveUnits [i];
						saveUnits [i] = saveUnits [j];
						saveUnits [j] = tmp;
					}
				}
			}
		}
		GameDataManager.saveUnits = saveUnits;
		GameDataManager.Save ();
	}
	#endregion cheat8
	#region clear1
	/// <summary>
	/// Rewrites stage progress only, leaving units, money and items alone. It sets progress to 110
	/// and builds 20 stages with ids 0 to 19.
	/// </summary>
	public void pushClear1(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		
		//User
		GameDataManager.saveData.progress = 110;
		
		//Stage
		System.Collections.ArrayList saveStages = new System.Collections.ArrayList();
		for(int i = 0; i < 20; i++){
			SaveStage saveStage = new SaveStage();
			saveStage.id = i;
			// i < 11 fills ids 0 to 10, eleven stages, with star and allStar 5 and battleFlag
			// 0x02; the other nine stages get zeros.
			if(i < 11 ){
				saveStage.star = 5;
				saveStage.allStar = 5;
				saveStage.battleFlag = 0x02;
			} else {
				saveStage.star = 0;
				saveStage.allStar = 0;
				saveStage.battleFlag = 0x0;
			}
			
			saveStages.Add(saveStage);
		}
		// clearCount is reset to 0 here, while pushClear3 to pushClear6 set it to 4 or 5.
		GameDataManager.saveData.clearCount = 0;
		// ToArray(typeof(SaveStage)) produces a real SaveStage[], so the cast succeeds. The whole
		// saveStages array is replaced, so stage records beyond these 20 are dropped.
		GameDataManager.saveStages = (SaveStage[])(saveStages.ToArray (typeof(SaveStage)));
		GameDataManager.Save ();
	}
	#endregion clear1

	#region clear2
	/// <summary>
	/// Differs from pushClear1 only in its bound: i &lt;= 11 fills ids 0 to 11, twelve stages, and
	/// leaves eight at zero.
	/// </summary>
	public void pushClear2(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		
		//User
		GameDataManager.saveData.progress = 110;
		
		//Stage
		System.Collections.ArrayList saveStages = new System.Collections.ArrayList();
		for(int i = 0; i < 20; i++){
			SaveStage saveStage = new SaveStage();
			saveStage.id = i;
			if(i <= 11 ){
				saveStage.star = 5;
				saveStage.allStar = 5;
				saveStage.battleFlag = 0x02;
			} else {
				saveStage.star = 0;
				saveStage.allStar = 0;
				saveStage.battleFlag = 0x00;
			}
			
			saveStages.Add(saveStage);
		}
		GameDataManager.saveData.clearCount = 0;
		GameDataManager.saveStages = (SaveStage[])(saveStages.ToArray (typeof(SaveStage)));
		GameDataManager.Save ();
	}
	#endregion clear2
	#region clear3
	/// <summary>
	/// Sets progress to 190 and uses i &lt; 19, so ids 0 to 18 are filled and only id 19 is zeroed;
	/// clearCount becomes 5.
	/// </summary>
	public void pushClear3(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		
		//User
		GameDataManager.saveData.progress = 190;
		
		//Stage
		System.Collections.ArrayList saveStages = new System.Collections.ArrayList();
		for(int i = 0; i < 20; i++){
			SaveStage saveStage = new SaveStage();
			saveStage.id = i;
			if(i < 19 ){
				saveStage.star = 5;
				saveStage.allStar = 5;
				saveStage.battleFlag = 0x02;
			} else {
				saveStage.star = 0;
				saveStage.allStar = 0;
				saveStage.battleFlag = 0x00;
			}
			
			saveStages.Add(saveStage);
		}
		GameDataManager.saveData.clearCount = 5;
		GameDataManager.saveStages = (SaveStage[])(saveStages.ToArray (typeof(SaveStage)));
		GameDataManager.Save ();
	}
	#endregion clear3
	#region clear4
	/// <summary>
	/// Inverts the test to i &gt; 0, so id 0 is the only zeroed stage and ids 1 to 19 are filled.
	/// Progress is 190 and clearCount 5, as in pushClear3.
	/// </summary>
	public void pushClear4(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		
		//User
		GameDataManager.saveData.progress = 190;
		
		//Stage
		System.Collections.ArrayList saveStages = new System.Collections.ArrayList();
		for(int i = 0; i < 20; i++){
			SaveStage saveStage = new SaveStage();
			saveStage.id = i;
			if(i > 0 ){
				saveStage.star = 5;
				saveStage.allStar = 5;
				saveStage.battleFlag = 0x02;
			} else {
				saveStage.star = 0;
				saveStage.allStar = 0;
				saveStage.battleFlag = 0x00;
			}
			
			saveStages.Add(saveStage);
		}
		GameDataManager.saveData.clearCount = 5;
		GameDataManager.saveStages = (SaveStage[])(saveStages.ToArray (typeof(SaveStage)));
		GameDataManager.Save ();
	}
	#endregion clear4
	#region clear5
	/// <summary>
	/// Builds only 19 stages (ids 0 to 18), filling ids 0 to 17 and zeroing id 18, with progress
	/// 180 and clearCount 4. The saved array is one entry shorter than in the 20-stage presets.
	/// </summary>
	public void pushClear5(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();

		//User
		GameDataManager.saveData.progress = 180;

		//Stage
		System.Collections.ArrayList saveStages = new System.Collections.ArrayList();
		for(int i = 0; i < 19; i++){
			SaveStage saveStage = new SaveStage();
			saveStage.id = i;
			if(i < 18 ){
				saveStage.star = 5;
				saveStage.allStar = 5;
				saveStage.battleFlag = 0x02;
			} else {
				saveStage.star = 0;
				saveStage.allStar = 0;
				saveStage.battleFlag = 0x00;
			}

			saveStages.Add(saveStage);
		}
		GameDataManager.saveData.clearCount = 4;
		GameDataManager.saveStages = (SaveStage[])(saveStages.ToArray (typeof(SaveStage)));
		GameDataManager.Save ();
	}
	#endregion clear5
	#region clear6
	/// <summary>
	/// Builds 19 stages like pushClear5 but uses the i &gt; 0 test of pushClear4, so id 0 is zeroed
	/// and ids 1 to 18 are filled. Progress is 190 while clearCount is 4.
	/// </summary>
	public void pushClear6(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		
		//User
		GameDataManager.saveData.progress = 190;
		
		//Stage
		System.Collections.ArrayList saveStages = new System.Collections.ArrayList();
		for(int i = 0; i < 19; i++){
			SaveStage saveStage = new SaveStage();
			saveStage.id = i;
			if(i > 0 ){
				saveStage.star = 5;
				saveStage.battleFlag = 0x02;
				saveStage.allStar = 5;
			} else {
				saveStage.star = 0;
				saveStage.battleFlag = 0x00;
				saveStage.allStar = 0;
			}
			
			saveStages.Add(saveStage);
		}
		GameDataManager.saveData.clearCount = 4;
		GameDataManager.saveStages = (SaveStage[])(saveStages.ToArray (typeof(SaveStage)));
		GameDataManager.Save ();
	}
	#endregion clear6
	#endregion 

	#region SNSコラボ
	#region twitter
	/*
	 * 画像つきのツイッター投稿
	 */
	public void pushTwitter(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();

		string content = "グンマ海軍・大本営発表！攻略拠点";
		string url = ServerAPI.PRODUCT_URL;
		string tags = "最強グンマ海軍,ちょゲつく";
		// This one name picks both the Resources texture under Img/ and the cached PNG file name
		// in persistentDataPath.
		string fileName = "twi1";

		TwitterShareWithResourceImg(content,url,tags,fileName);
	}
	/*
	 * リソースにある画像を渡してツイートする機能
	 */
	public void TwitterShareWithResourceImg(string text,string url, string tags, string img)
	{
		// A Resources texture has no file path of its own, so it is exported once as a PNG under
		// persistentDataPath and that path is handed to the share call.
		string filePath = System.IO.Path.Combine( Application.persistentDataPath, img+".png" );
		// ファイルが存在しなかったら書き出しておく.
		if( ! System.IO.File.Exists(filePath) )
		{
			// If nothing loads from Img/ plus the name, original is null and EncodeToPNG throws,
			// so neither share call is reached.
			Texture2D original = (Texture2D)Resources.Load ("Img/" + img);
			// Written only when the file is absent, so a later change to the image in Resources
			// keeps using the old cached PNG until the file is deleted.
			System.IO.File.WriteAllBytes( filePath, original.EncodeToPNG() );                      
		}
		
		// Uses the image share when the PNG exists, otherwise falls back to text, url and tags
		// without an image.
		if( System.IO.File.Exists(filePath) )
		{
			SNSShare.GetInstance().TwitterShareWithImage( text, url, tags, filePath );
		}
		else
		{
			SNSShare.GetInstance().TwitterShare( text, url, tags );
		}
	}
	#endregion twitter
	#endregion SNSコラボ

	#region クリアデータ
	#region tutorial
	/*
	 * チュートリアルを実施する状態に戻す
	 */
	public void pushTutorial(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		// Only progress is reset, to the ProgressPhase.StageSetSelect value; stages, units, money
		// and items keep their current values.
		GameDataManager.saveData.progress = (int)ProgressPhase.StageSetSelect;
		GameDataManager.Save ();
	}
	#endregion tutorial

	#region moneyAndItem
	/*
	 * お金と各アイテムの所持数を設定する
	 */
	public void pushMoneyAndItem(){
		SoundManager.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton ();
		// Sets absolute values rather than increments. Money becomes 1000000, twice what
		// setUserData gives, and each item stock 50 against its 15.
		GameDataManager.saveData.money = 1000000;

		GameDataManager.saveData.stockDaruma = 50;
		GameDataManager.saveData.stockKamameshi = 50;
		GameDataManager.saveData.stockYakimanju = 50;
		// Saved right away, so these values persist without any other button being pressed.
		GameDataManager.Save ();
	}
	#endregion moneyAndItem
	#endregion クリアデータ
}
