/*
 * Spawns the current stage's enemies in list order, one entry at a time, from an endless coroutine
 * loop in Start. Start first filters the global enemy table down to this stage. Each pass then
 * waits for phase changes, boss flags and the background scroll before placing a unit at a named
 * child of enemyPositions. In tutorial mode each prefab is loaded and instantiated at spawn time,
 * gated by the tutorial manager's text counters. Otherwise setPreEnemy builds every unit ahead of
 * time under preenemy, and the loop only moves them into enemyFolder. Spawned units go into the
 * shared enemys list, which the tutorial phase change waits to see emptied.
 */
using UnityEngine;
using System.Collections;

public class Emitter : MonoBehaviour {
	public Transform preenemy;
	public GameObject[] gunEffectPrefabs;
	public GameObject[] damageEffectPrefabs;
	public GameObject[] explodeEffectPrefabs;
	public GameObject damageSmokePrefab;
	/// <summary>
	/// This stage's rows, kept in global table order; nextEnemyDataIndex walks through them and
	/// points at the next entry to spawn.
	/// </summary>
	EnemyData[] enemyData;
	public GameObject enemyPositions;
	GameSceneManager gmanager;
	public int enemyMaxNum = 0;
	/// <summary>
	/// Set once every entry has been spawned; the loop then idles here for good.
	/// </summary>
	public bool lastEnemyFlag = false;
	public int killCount = 0;
	TutorialManager tManager;
	float count = 0f;
	public int currentPhase = 0;
	public bool bossFlag = false;
	public bool midBossFlag = false;
	/// <summary>
	/// When true at the top of a pass, the remaining entries of midBossPhase are skipped and the
	/// flag is cleared.
	/// </summary>
	public bool midBossDamagedFlag = false;
	public int midBossPhase = 0;
	public int nextEnemyDataIndex = 0;
	/// <summary>
	/// posY of the last spawned entry. Before a phase change the loop waits until the background's
	/// currentYInPhase has reached it again.
	/// </summary>
	float prevY = 0;

	public System.Collections.ArrayList preEnemys;
	public System.Collections.ArrayList enemys;

	public GameObject enemyFolder;

	void Awake () {
	}

	IEnumerator Start () {
		gmanager = GameObject.FindObjectOfType<GameSceneManager>();
		tManager = gmanager.tManager;
		yield return null;
		Backgrounds bg = gmanager.bgs;
		// Must run before enemyMaxNum and the phase are read. An empty stage list makes the
		// enemyData[0] read below throw.
		setEnemyData ();
		enemyMaxNum = enemyData.Length;
		enemys = new System.Collections.ArrayList ();
		nextEnemyDataIndex = 0;
		currentPhase = enemyData [nextEnemyDataIndex].phase;
		bg.currentPhase = currentPhase;
		yield return new WaitForSeconds (1f);
		if (gmanager.isTutorial) {
			while (true) {
				//////////////// phase 0  ////////////////////
				while (currentPhase == 0) {
					if(tManager.currentTxtNum >= 1){break;}
					yield return new WaitForEndOfFrame ();
				}
				// Once past the end, nextEnemyDataIndex never advances again, so neither branch
				// spawns anything more.
				while (nextEnemyDataIndex >= enemyMaxNum) {
					lastEnemyFlag = true;
					yield return new WaitForEndOfFrame ();
				}
				EnemyData currentData = enemyData [nextEnemyDataIndex];
				if (midBossDamagedFlag) {
					// Skips entries until one from a different phase comes up, so the mid-boss
					// phase ends early.
					while (currentData.phase == midBossPhase) {
						nextEnemyDataIndex++;
						currentData = enemyData [nextEnemyDataIndex];
					}
					midBossDamagedFlag=false;
				}
				// In the tutorial, a new phase starts only after every spawned enemy has left
				// enemys. tManager is then told before the phase value moves on.
				if (currentData.phase != currentPhase) {
					while (enemys.Count > 0) {
						yield return new WaitForEndOfFrame ();
					}
					tManager.enemyDead();
					currentPhase = currentData.phase;
				}
				////////////////////////////////////////////////////
				
				//////////////// phase 1  ////////////////////
				while (currentPhase == 1) {
					if(tManager.tutoTxtNum >= 2){break;}
					yield return new WaitForEndOfFrame ();
				}
				////////////////////////////////////////////////////

				if (currentData.clearflag == 1) {
					midBossFlag = true;
					midBossPhase = currentPhase;
				} else if (currentData.clearflag == 2) {
					bossFlag = true;
				}
				// Element 10 is the fallback unit if no id matches enemyType.
				EnemyUnitData enemyUnit = GameDataManager.enemyUnitTable [10];
				for (int i = 0; i < GameDataManager.enemyUnitTable.Length; i++) {
					EnemyUnitData unit = GameDataManager.enemyUnitTable [i];
					if (currentData.enemyType == unit.id) {
						enemyUnit = unit;
						break;
					}
				}

				GameObject prefab = (GameObject)Resources.Load ("Prefabs/Enemy/Unit_" + enemyUnit.image);
				EnemyUnit enemyUnitPrefab = prefab.GetComponent<EnemyUnit> ();
				float scaleY;
				float y;
				if (enemyUnitPrefab.turrentFlg) {
					scaleY = prefab.transform.FindChild ("turret").FindChild ("body").localScale.y;
					// Half the sprite height in world units, taken as 100 pixels per unit and
					// scaled. For example, 200 px at scale 0.5 gives 200/100/2*0.5 = 0.5, which
					// lifts the unit so its base sits on the spawn point.
					y = prefab.transform.FindChild ("turret").FindChild ("body").GetComponent<SpriteRenderer> ().sprite.rect.height / 100 / 2 * scaleY;
				} else {
					scaleY = prefab.transform.FindChild ("body").localScale.y;
					y = prefab.transform.FindChild ("body").GetComponent<SpriteRenderer> ().sprite.rect.height / 100 / 2 * scaleY;
				}

				//位置調整
				while (!gmanager.isPlaying) {
					yield return new WaitForEndOfFrame ();
				}

				GameObject g = (GameObject)Instantiate (prefab, prefab.transform.localPosition, Quaternion.identity);
				EnemyUnit enemyCmp = (EnemyUnit)g.GetComponent ("EnemyUnit");
				enemyCmp.enemyData = currentData;
				enemyCmp.unitData = enemyUnit;
				enemyCmp.y = y;
				enemyCmp.gmanager = gmanager;
				enemyCmp.hasStart = true;
				Vector3 position;
				// Tanks appear at the left spawn when posX < 4 and at the right one otherwise,
				// then drive to the x of enemyPosition{posX}.
				if (enemyUnitPrefab.isTank) {
					if (currentData.posX < 4) {
						position = enemyPositions.transform.FindChild ("enemyPositionTankL").position;
					} else {
						position = enemyPositions.transform.FindChild ("enemyPositionTankR").position;
					}
					enemyCmp.tankTargetPosition = enemyPositions.transform.FindChild ("enemyPosition" + currentData.posX).position.x;
				} else {
					position = enemyPositions.transform.FindChild ("enemyPosition" + currentData.posX).position;
				}
				// The z offset grows with the index, so later entries sit at slightly different
				// depths; index 20 gives 0.002.
				position += new Vector3 (0, y, 0.0001f * nextEnemyDataIndex);
				g.transform.localPosition = position;
				g.name = prefab.name;
				g.transform.parent = enemyFolder.transform;
				enemys.Add (g);
				nextEnemyDataIndex++;
			}
		} else {
			while (true) {
				
				
				while (nextEnemyDataIndex >= enemyMaxNum) {
					lastEnemyFlag = true;
					yield return new WaitForEndOfFrame ();
				}
				EnemyData currentData = enemyData [nextEnemyDataIndex];
				if (midBossDamagedFlag) {
					while (currentData.phase == midBossPhase) {
						nextEnemyDataIndex++;
						currentData = enemyData [nextEnemyDataIndex];
					}
					midBossDamagedFlag = false;
				}
				if (currentData.phase != currentPhase) {
					// In normal play a phase change waits for any boss or mid-boss to be cleared
					// and for the scroll to pass prevY, and only then calls changePhase.
					while (midBossFlag || bossFlag) {
						yield return new WaitForEndOfFrame ();
					}
					while (bg.currentYInPhase < prevY) {
						yield return new WaitForEndOfFrame ();
					}
					currentPhase = currentData.phase;
					bg.changePhase ();
				}
				if (currentData.clearflag == 1) {
					midBossFlag = true;
					midBossPhase = currentPhase;
				} else if (currentData.clearflag == 2) {
					bossFlag = true;
				}


				// preEnemys is filled one unit per load by setPreEnemy, so the spawn waits until that
				// loading has reached this index.
				while (preEnemys.Count <= nextEnemyDataIndex) {
					yield return new WaitForEndOfFrame ();
				}
				GameObject g = (GameObject)preEnemys [nextEnemyDataIndex];
				EnemyUnit enemyUnitPrefab = g.GetComponent<EnemyUnit> ();
				g.transform.parent = enemyFolder.transform;
				yield return new WaitForEndOfFrame ();

				float scaleY;
				float y;
				if (enemyUnitPrefab.turrentFlg) {
					scaleY = g.transform.FindChild ("turret").FindChild ("body").localScale.y;
					float height = g.transform.FindChild ("turret").FindChild ("body").GetComponent<SpriteRenderer> ().sprite.rect.height;
					float pTou = g.transform.FindChild ("turret").FindChild ("body").GetComponent<SpriteRenderer> ().sprite.pixelsPerUnit;
					y = height / pTou / 2 * scaleY;
				} else {
					scaleY = g.transform.FindChild ("body").localScale.y;
					float height = g.transform.FindChild ("body").GetComponent<SpriteRenderer> ().sprite.rect.height;
					float pTou = g.transform.FindChild ("body").GetComponent<SpriteRenderer> ().sprite.pixelsPerUnit;
					// Unlike the turret case, this uses the sprite's real pixelsPerUnit and
					// subtracts the body's scaled local offset. For example, 128 px at 64 ppu,
					// scale 1 and body y 0.25 gives 1 - 0.25 = 0.75.
					y = height / pTou / 2 * scaleY - g.transform.FindChild ("body").localPosition.y * g.transform.FindChild ("body").localScale.y;
				}


				Vector3 position;
				if (enemyUnitPrefab.isTank) {
					if (currentData.posX < 4) {
						position = enemyPositions.transform.FindChild ("enemyPositionTankL").position;
					} else {
						position = enemyPositions.transform.FindChild ("enemyPositionTankR").position;
					}
				} else {
					position = enemyPositions.transform.FindChild ("enemyPosition" + currentData.posX).position;
				}

				EnemyUnit enemyCmp = (EnemyUnit)g.GetComponent ("EnemyUnit");

				yield return new WaitForEndOfFrame ();
				while (currentData.phase > bg.currentPhase) {
					yield return new WaitForEndOfFrame ();
				}
				// The spawn waits until the scroll comes within y/6 of posY.
				while (bg.currentYInPhase < (currentData.posY - y / 6)) {
					yield return new WaitForEndOfFrame ();
				}
				while (!gmanager.isPlaying) {
					yield return new WaitForEndOfFrame ();
				}


				// How far the scroll overshot the trigger point, applied below times 6. For
				// example, with posY 10 and y 0.6 the trigger is 9.9. If the scroll reads 10.0,
				// fix is 0.1, the offset becomes 0.6 - 0.6 = 0, and the unit is pulled down to
				// match.
				float fix = bg.currentYInPhase + y / 6 - currentData.posY;
				if (enemyCmp.isTank) {
					enemyCmp.tankTargetPosition = enemyPositions.transform.FindChild ("enemyPosition" + currentData.posX).position.x;
				}
				enemyCmp.y = y;
				position += new Vector3 (0, y - fix * 6, 0.0001f * nextEnemyDataIndex);
				g.transform.localPosition = position;
				enemyCmp.hasStart = true;
				enemys.Add (g);
				prevY = currentData.posY;
				nextEnemyDataIndex++;

				yield return null;
			}
		}
	}

	void setEnemyData () {
		System.Collections.ArrayList stageEnemyData = new System.Collections.ArrayList ();
		for (int i = 0; i < GameDataManager.enemyTable.Length; i++) {
			if (GameDataManager.enemyTable [i].stage_id == GameDataManager.stageId) {
				stageEnemyData.Add (GameDataManager.enemyTable [i]);
			}
		}
		// Entries keep the global table's order, which sets both spawn order and phase order.
		enemyData = (EnemyData[])stageEnemyData.ToArray (typeof(EnemyData));
		if (!gmanager.isTutorial) {
			StartCoroutine (setPreEnemy ());
		}
	}

	/// <summary>
	/// Loads units one by one and in order, so each preEnemys index matches its enemyData index.
	/// preenemy is deactivated first, so the instances stay inactive in the hierarchy until Start
	/// moves them to enemyFolder.
	/// </summary>
	IEnumerator setPreEnemy () {
		yield return null;
		preEnemys = new System.Collections.ArrayList ();
		preenemy.gameObject.SetActive (false);
		for (int enemyIndex = 0; enemyIndex < enemyData.Length; enemyIndex++) {
			EnemyData currentData = enemyData [enemyIndex];
			EnemyUnitData enemyUnit = GameDataManager.enemyUnitTable [10];
			for (int i = 0; i < GameDataManager.enemyUnitTable.Length; i++) {
				EnemyUnitData unit = GameDataManager.enemyUnitTable [i];
				if (currentData.enemyType == unit.id) {
					enemyUnit = unit;
					break;
				}
			}


			// Each asynchronous load finishes before the next entry starts, so a slow prefab
			// delays every later spawn.
			ResourceRequest request = Resources.LoadAsync ("Prefabs/Enemy/Unit_" + enemyUnit.image);
			yield return request;
			GameObject prefab = (GameObject)request.asset;

			GameObject g = (GameObject)Instantiate (prefab, prefab.transform.localPosition, Quaternion.identity);
			g.transform.parent = preenemy;
			g.transform.localPosition = new Vector3 (0, 0, 0);

			EnemyUnit enemyCmp = (EnemyUnit)g.GetComponent ("EnemyUnit");
			enemyCmp.enemyData = currentData;
			enemyCmp.unitData = enemyUnit;
			enemyCmp.gmanager = gmanager;
			g.name = prefab.name;
			preEnemys.Add (g);
		}

		yield return null;

	}
}
