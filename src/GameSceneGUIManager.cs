/*
 * Reads in-game input. Escape (the Android back button) pauses. Each OnGUI call checks for a bomb,
 * then on touch end or mouse release takes the collider under that point: items are collected, and
 * tapping an enemy toggles its target mark while clearing every other enemy's mark.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameSceneGUIManager : MonoBehaviour {
	private GameSceneManager gmanager;
	private Emitter emitter;
	private TutorialManager tManager;

	void Awake(){
		gmanager = FindObjectOfType<GameSceneManager>();
		emitter = FindObjectOfType<Emitter>();
		tManager = FindObjectOfType<TutorialManager>();
	}
	
	// Use this for initialization
	void Start () {
	}

	void Update() {
		//ポーズ（androidの戻るボタンを利用）
		if(Input.GetKeyUp(KeyCode.Escape)){
			gmanager.pushPauseButton();
			return;
		}
	}

	//ゲーム中のタップ処理
	void OnGUI() {
		// Paused (timeScale 0): no bomb check or taps.
		if(Time.timeScale == 0){
			return;
		}
		
		//敵全滅したときはここを停止
		if(gmanager.units.Count <= 0){ //爆発させるだけ
			return;
		}
		
		gmanager.judgeBomb();
		
		// && binds tighter than ||, so this is (a touch whose first phase ended) or a left mouse
		// release.
		if(Input.touchCount > 0 && 
		   Input.touches[0].phase == TouchPhase.Ended ||
		   Input.GetMouseButtonUp(0)){

			Vector2 worldPos;
			if(Input.touchCount > 0){
				worldPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			}else{
				worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}
						
			// Only one collider under the point is considered.
			Collider2D col = Physics2D.OverlapPoint(worldPos);
			if(col != null) {
				GameObject tappedObject = col.transform.gameObject;
				if(tappedObject.tag == "Item"){
					//チュートリアルの場合にはタッチ判定をさせない(アイテムの出る位置直前に動かした）
					if(gmanager.isTutorial){
						// In the tutorial, items can be taken only at page 0, text 14.
						if(tManager.tutoTxtPageNum != 0 || tManager.tutoTxtNum != 14){
							return;
						}
					}
					gmanager.deleteMessage(tappedObject.transform); //アイテムはないけど一応消しておこう
					gmanager.getItem(tappedObject);
				}
				
				// Items can be picked up while not playing; enemies cannot be targeted.
				if( ! gmanager.isPlaying){
					return;
				}
				
				//敵ユニットがタップされた場合
				if(tappedObject.tag == "Enemy"){
					if(gmanager.bombFlg == false){
						ArrayList enemies = emitter.enemys;
						// Every other enemy loses its mark, so at most one stays marked, apart
						// from one kept by the tutorial rule in removeTarget.
						for(int i = 0; i < enemies.Count; i++){
							//敵をさわった場合には、アタットする相手を決定する
							EnemyUnit enemyUnit = (EnemyUnit)((GameObject)enemies[i]).GetComponent("EnemyUnit");
							if(tappedObject == (GameObject)enemies[i]){
								if(enemyUnit.canSetTarget){
									if(enemyUnit.isTarget){
										enemyUnit.removeTarget();
									}else{
										enemyUnit.setTarget();
									}
								}
							}else{
								enemyUnit.removeTarget();
							}
						}
					}
				}
			}
		}
	}
}
