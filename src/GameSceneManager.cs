/*
 * Runs one battle scene. At Start it fits the camera to the screen, picks the current stage's row
 * from GameDataManager and places the saved ship units. It then either starts the tutorial or
 * shows a start caption, and that caption's tween-finish callback is what sets isPlaying. While
 * playing, Update copies gamespeed into Time.timeScale, moves the progress marker and calls
 * GameClear once the emitter has spawned its last enemy and none remain. GameOver or GameClear
 * shows a caption whose tween finish copies counters and score into GameDataManager and loads the
 * result scene. isPlaying and hasFinished gate pausing, tapping and both end-of-game paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSceneManager : MonoBehaviour {
	//----------------------------------------------------------
	//変数
	public Dictionary<long,Bullet> bullets;
	public Transform bulletsFolder;
	public Transform preloads;

	/// <summary>
	/// Set true in deleteStartCaption and on pause cancel; cleared by pausing and by either end of
	/// game. Update's clear check and the GameOver/GameClear guards depend on it.
	/// </summary>
	public bool isPlaying = false;
	/// <summary>
	/// Set by GameOver and GameClear and never cleared here. It blocks the pause button and lets a
	/// regained focus restore time scale.
	/// </summary>
	public bool hasFinished = false;
	public float enemyParamWeight = 1.0f;

	public GameObject bg_lands;
	public GameObject ScrollView;
	/// <summary>
	/// Written into Time.timeScale every frame by Update, so pausing must zero this as well as
	/// timeScale or the next frame would undo the pause.
	/// </summary>
	public float gamespeed = 1.0f;

	public Emitter emitter;
	public TutorialManager tManager;
	public OperatingManager oManager;
	public Backgrounds bgs;

	public GameObject shipPositions;
	public GameObject unitNameLabels;
	public GameObject unitsFolder;
	public ArrayList units;

	public StageData stageData;

	public GameObject itemGetEffectA;
	public GameObject itemGetEffectB;

	public GameObject planePositions;
	/// <summary>
	/// Index of the next child of planePositions used for a plane; incremented once per plane and
	/// not reset in this class.
	/// </summary>
	int planeCount;

	public GameObject pauseButton;
	public GameObject score;
	public GameObject prgrs;

	public GameObject startCaptionPref;
	public GameObject clearCaptionPref;
	public GameObject failCaptionPref;
	GameObject startCaption;
	GameObject clearCaption;
	GameObject failCaption;

	public Camera cam;
	float maxSize;
	public float baseChange;

	public GameObject bombAtack;
	/// <summary>
	/// While true, the next qualifying tap or click release in judgeBomb drops one bomb and clears
	/// the flag.
	/// </summary>
	public bool bombFlg = false;

	/// <summary>
	/// These three counters are raised by Item on pickup and copied into GameDataManager by
	/// toResultScene.
	/// </summary>
	public int getKamameshi = 0;
	public int getDaruma = 0;
	public int getYakimanju = 0;

	public int damagedShipCount;


	public GameObject pauseDialog;

	public GameObject messagePref;
	/// <summary>
	/// Active message GameObjects; _showMessage and deleteMessage find entries by their
	/// Message.parent transform.
	/// </summary>
	public ArrayList messages;

	public bool isTutorial;
	
	public GameObject prgBar;
	public GameObject prgBall;
	public GameObject arrows;
	public GameObject weapons;

	public Transform smokeFolder;

	public GameObject[] itemA;
	public GameObject[] itemB;

	//弾テスト用
	public GameObject[] bulletPrefabs;

	//低スペック端末であるか(20140816 ad)
	public bool isLowDevice = false;

	//----------------------------------------------------------
	//メソッド

	//■コンポーネント獲得
	void Awake ()
	{
		// Done in Awake so the references are already set when other objects read them in their
		// Start; Item reads tManager and oManager this way.
		emitter = FindObjectOfType<Emitter>();
		tManager = FindObjectOfType<TutorialManager>();
		oManager = FindObjectOfType<OperatingManager>();
		bullets = new Dictionary<long, Bullet>();
	}


	//■セットアップ（コンポーネントの制御）
	void Start()
	{
		messages = new ArrayList();
		GameDataManager.getSaveData();
		SoundManager.Instance.PlayBGM ("bgm_gunma_01");

		// initialize must come first because GameStart reads stageData, which initialize selects.
		initialize();
		GameStart();
		preloads.gameObject.SetActive(false);
	}



	void initialize()
	{
		//ハードカメラ（標準アスペクト比から外れている場合の処理）
		float baseAspect = 4.0f/3.0f;
		// The ratio is height over width, compared against 4/3. Only a smaller ratio changes the
		// camera. For example, 1200x1000 gives 1.2, adj 0.9, size 2.7, and the camera moves down
		// 0.3, so its bottom edge stays at the same world y as with size 3.
		float aspect = (float)Screen.height/(float)Screen.width;
		float adj = 1.0f;
		if(aspect < baseAspect){
			adj = aspect/baseAspect;
			cam.orthographicSize = 3.0f*adj;
			cam.transform.position += new Vector3(0.0f,cam.orthographicSize-3.0f,0.0f);
		}
		
	
		ScrollView.gameObject.GetComponentInChildren<UIScrollView>().ResetPosition();

		// There is no break, so with duplicate ids the last match wins; with no match, stageData
		// keeps its previous value.
		for(int i = 0; i < GameDataManager.stageTable.Length; i++)
		{
			if(GameDataManager.stageTable[i].id == GameDataManager.stageId){
				stageData = GameDataManager.stageTable[i];
			}
		}

		bgs = (Backgrounds)bg_lands.GetComponent("Backgrounds");
		bgs.resetPosition();


		// The HUD starts hidden. showViewItemsWithTween reveals it after the start caption, while
		// the tutorial enables only weapons in GameStart.
		pauseDialog.SetActive(false);
		pauseButton.SetActive(false);
		score.SetActive(false);
		prgrs.SetActive(false);
		weapons.SetActive(false);

		isTutorial = false;

	}


	//■更新処理
	void Update()
	{

		//指定の速度でゲームを経過する
		Time.timeScale = gamespeed;



		// Once the condition holds, GameClear is called every frame, but its isPlaying guard turns
		// every call after the first into a no-op.
		if(isPlaying){
			if(emitter.enemys != null)
			if(emitter.enemys.Count <= 0
				&& emitter.lastEnemyFlag
				&& !isTutorial)
			{
				//最後の敵の出現後、敵がいなくなるとクリア
				GameClear();
			}


			if(!isTutorial){
			// The marker height is bar height times spawned fraction times 3. For example, a bar
			// 100 high with enemy index 5 of 20 gives y = 75.
			prgBall.transform.localPosition = new Vector3(0, prgBar.GetComponent<UISprite>().localSize.y * ((float)emitter.nextEnemyDataIndex/(float)emitter.enemyMaxNum) * 3.0f, 0);
			}


		}else{
		}
	}

	void OnApplicationFocus(bool focusStatus) {
    		// Losing focus zeroes time. pushPauseButton then also zeroes gamespeed, so Update
    		// keeps the game stopped. On return, only a finished game gets time scale 1; otherwise
    		// the pause dialog stays.
    		if(!focusStatus) {
        		Time.timeScale = 0;
				if(hasFinished)
				{
					;
				} else {
					pushPauseButton();
				}
    		} else {
				if(hasFinished){
				Time.timeScale = 1;
				}
    		}
		}


	void GameStart()
	{
		setUnits();
			
			//チュートリアルステージなら
			if(stageData.id == 0){
				isTutorial = true;
				weapons.SetActive(true);
				tManager.startTutorial();
			}else{
				showStartCaption();
				showAdd();
			}

	}

	void setUnits()
	{
		//ユニットのロードと設定
		units = new ArrayList();

		ArrayList usePositions = new ArrayList();
		ArrayList useNameLabels = new ArrayList();

		int useUnitCount = 0;
		// Filled save slots are those whose id is not -1; their count picks the position layout
		// below.
		for(int i = 0; i < GameDataManager.saveUnits.Length; i++)
		{
			if(GameDataManager.saveUnits[i].id != -1){
				useUnitCount += 1;
			}
		}

		// Each case lists positions and name labels in matching order. For example, 2 ships use
		// the left and right middle positions with labels name2 and name3.
		switch(useUnitCount){
		case 1:
			//1隻
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_top"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name1"));
			break;
		case 2:
			//2隻
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_left_middle"));
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_right_middle"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name2"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name3"));
			break;
		case 3:
			//3隻
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_top"));
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_left_middle"));
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_right_middle"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name1"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name2"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name3"));
			break;
		case 4:
			//4隻
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_left_middle"));
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_right_middle"));
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_left_back"));
			usePositions.Add(shipPositions.transform.FindChild("ship_position_right_back"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name2"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name3"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name4"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name5"));
			break;
		case 5:
			//5隻
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_top"));
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_left_middle"));
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_right_middle"));
			usePositions.Add(shipPositions.transform.FindChild("ship_positon_left_back"));
			usePositions.Add(shipPositions.transform.FindChild("ship_position_right_back"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name1"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name2"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name3"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name4"));
			useNameLabels.Add(unitNameLabels.transform.FindChild("name5"));
			break;

		}

		// usePositions and useNameLabels are indexed by the count of ships placed so far, not by
		// the save slot index i, so an empty slot ahead of a used one takes no position.
		for(int i = 0; i < GameDataManager.saveUnits.Length && i < shipPositions.transform.childCount; i++)
		{
			SaveUnit saveUnit = GameDataManager.saveUnits[i];

			if(saveUnit.id == -1) continue;

			// If no table row matches the saved ids, the first name and unit rows are used.
			NameData nameData = GameDataManager.nameTable[0];
			UnitData unitData = GameDataManager.unitTable[0];


			for(int n = 0; n < GameDataManager.nameTable.Length; n++){
				NameData tempNameData = GameDataManager.nameTable[n];
				if(saveUnit.unitNameId == tempNameData.id){
					nameData = tempNameData;
					break;
				}
			}

			for(int n = 0; n < GameDataManager.unitTable.Length; n++){
				UnitData tempUnitData = GameDataManager.unitTable[n];
				if(saveUnit.unitId == tempUnitData.id){
					unitData = tempUnitData;
					break;
				}
			}

			// The prefab is chosen by unit id, so unit id 3 loads "Prefabs/Player/Unit_3".
			GameObject targetPrefab = (GameObject)Resources.Load("Prefabs/Player/Unit_" + unitData.id) ;
			Vector3 position = ((Transform)usePositions[units.Count]).position;
			
			((Transform)useNameLabels[units.Count]).GetComponent<UILabel>().text = nameData.nameName;

			GameObject g = (GameObject)Instantiate(targetPrefab, position, Quaternion.identity );
			PlayerUnit unitCmp = (PlayerUnit)g.GetComponent("PlayerUnit");

			unitCmp.unitData = unitData;
			unitCmp.saveUnit = saveUnit;
			unitCmp.nameData = nameData;
			unitCmp.isPlane = false;
			// units keeps save-slot order, and Item.getItem flies pickups toward units[0].
			units.Add(g);

			g.transform.parent = unitsFolder.transform;

		}

	}


	//■出撃する艦載機を増やす係の関数
	/******************************/
	//保有する艦載機を増加する
	public void AddPlaneUnit()
	{

		// The string form of StartCoroutine lets the coroutine take no arguments; each call adds
		// one plane.
		StartCoroutine("showPlane");
	}

	IEnumerator showPlane()
	{
		yield return null;

		int unitLevel = 0;
		// The saved plane level is matched to swPlaneTable rows to get unitLv. There is no break,
		// so the last match wins, and unitLv stays 0 when nothing matches.
		int planeLevel = GameDataManager.saveData.stockSecretWeaponPlane;
		foreach(SwPlaneData s in GameDataManager.swPlaneTable)
		{
			if(s.id == planeLevel)
			{
				unitLevel = s.unitLv;
			}
		}
		UnitData unitData;
		// unitLv 1 and 2 select unitTable rows 10 and 11; level 0 and every other value fall back
		// to row 9.
		switch(unitLevel)
		{
			case 0:
				unitData = GameDataManager.unitTable[9];
				break;
			case 1:
				unitData = GameDataManager.unitTable[10];
				break;
			case 2:
				unitData = GameDataManager.unitTable[11];
				break;
			default:
				unitData = GameDataManager.unitTable[9];
				break;
		}

		// planeCount picks the next slot, so the third plane sits at child 2 of planePositions.
		Vector3 position = planePositions.transform.GetChild(planeCount).position;

		GameObject targetPrefab = (GameObject)Resources.Load("Prefabs/Player/Unit_9");

		GameObject g = (GameObject)Instantiate(targetPrefab, position, Quaternion.identity );
		// The unit is kept inactive while its fields are filled, then shown after 0.1 s.
		// WaitForSeconds uses scaled time, so a paused game delays it.
		g.SetActive(false);

		PlayerUnit unitCmp = (PlayerUnit)g.GetComponent("PlayerUnit");
		SaveUnit saveUnit = new SaveUnit();
		unitCmp.unitData = unitData;
		unitCmp.saveUnit = saveUnit;

		unitCmp.isPlane = true;
		unitCmp.planePos = planeCount;
		planeCount++;

		yield return new WaitForSeconds(0.1f);

		g.SetActive(true);

		units.Add(g);
		g.transform.parent = unitsFolder.transform;

		yield return null;

		//発艦の音
		audio.PlayOneShot(SoundManager.Instance.planeAudioClip);
		yield return null;

	}

	//■ゲームオーバー処理
	/******************************/
	/// <summary>
	/// ゲームオーバーになっていない場合はゲームオーバー処理を行います。ゲームオーバー処理内容は以下のとおりです。<br />
	/// ・操作キャラのメッセージを設定（取得したメッセージデータをオペレーションメッセージにセットしている。
	/// オペレーションメッセージは、配置されている管理オブジェクトに登録されている各オペレータのオブジェクトに送信している）<br />
	/// ・やられBGMを再生<br />
	/// ・ゲームオーバーラベルの表示<br />
	/// </summary>
	public void GameOver()
	{
		// The isPlaying guard makes only the first end of game, win or loss, take effect.
		if(isPlaying){
            hasFinished = true;
			// The integer Random.Range excludes its upper bound, so this picks operator row 21 or
			// 22.
			OperatorData oData = GameDataManager.operatorTable[Random.Range(21,23)];
			oManager.showMessage(oData.message, oData.txtName, oData.image, oData.priority);
            // resultId 1 marks a loss; GameClear uses 0.
            GameDataManager.resultId = 1;
            isPlaying = false;
			SoundManager.Instance.fadeOutBGM(1.0f);
			StartCoroutine(playLoseJingle());
			showFailCaption();

		}
	}

	//負けのジングル
	IEnumerator playLoseJingle(){
		yield return null;
		audio.PlayOneShot(SoundManager.Instance.loseJingle);
		yield return null;
	}


	/// <summary>
	/// ゲームクリアでない場合はゲームクリア処理を行います。ゲームクリア処理内容は以下のとおりです。<br />
	/// ・操作キャラのメッセージを設定（取得したメッセージデータをオペレーションメッセージにセットしている。
	/// オペレーションメッセージは、配置されている管理オブジェクトに登録されている各オペレータのオブジェクトに送信している）<br />
	/// ・ゲームクリアBGMを再生<br />
	/// ・ゲームクリアラベルの表示
	/// </summary>
	public void GameClear()
	{
		if(isPlaying){
			hasFinished = true;
			// Picks operator row 23 or 24, since the upper bound is excluded.
			OperatorData oData = GameDataManager.operatorTable[Random.Range(23,25)];
			oManager.showMessage(oData.message, oData.txtName, oData.image, oData.priority);
            GameDataManager.resultId = 0;
			isPlaying = false;
			SoundManager.Instance.fadeOutBGM(1.0f);
			StartCoroutine(playWinJingle());
			showClearCaption();

		}
	}

	//勝ちのジングル
	IEnumerator playWinJingle(){
		yield return null;
		audio.PlayOneShot(SoundManager.Instance.winJingle);
		yield return null;
	}



	void toResultScene()
	{

		// The float division gives a percentage: 15 kills of 20 enemies gives 75. If enemyMaxNum
		// is 0, the result is Infinity or NaN rather than an exception.
		GameDataManager.killRate = (float)emitter.killCount/(float)emitter.enemyMaxNum*100.0f;
		GameDataManager.getDaruma = getDaruma;
		GameDataManager.getKamameshi = getKamameshi;
		GameDataManager.getYakimanju = getYakimanju;
		GameDataManager.score = FindObjectOfType<Score>().score;
		GameDataManager.damagedShip = damagedShipCount;

		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("ResultScene", 2.0f);
		Resources.UnloadUnusedAssets();

		removeAdd();
	}

	public void getItem(GameObject item)
	{
		// Taps are ignored with no units, because Item.getItem needs units[0] as its target.
		if(units.Count <= 0) return;

		// taped makes repeat taps on the same item no-ops.
		if(item.GetComponent<Item>().taped) return;
		item.GetComponent<Item>().taped = true;
		item.GetComponent<Item>().getItem();


		if(item.GetComponent<Item>().itemData.category == 0){
			ItemGetEffectA(item.transform);
		} else{
			ItemGetEffectB(item.transform);
		}
	}
	
	void ItemGetEffectA(Transform t)
	{
		StartCoroutine("_ItemGetEffectA", t);
	}
	
	IEnumerator _ItemGetEffectA(Transform t)
	{
		GameObject effect = (GameObject)Instantiate(itemGetEffectA, t.position, t.rotation);	
		// z is forced to -2 and the effect is parented under the scene object named "tmp"; the
		// sound plays one frame later.
		effect.transform.position = new Vector3(effect.transform.position.x, effect.transform.position.y, -2f);
		effect.transform.parent = GameObject.Find("tmp").transform;

		yield return null;
		audio.PlayOneShot(SoundManager.Instance.itemGetAudioClip);
	}
	
	void ItemGetEffectB(Transform t)
	{
		StartCoroutine("_ItemGetEffectB", t);
	}
	
	IEnumerator _ItemGetEffectB(Transform t)
	{
		GameObject effect = (GameObject)Instantiate(itemGetEffectB, t.position, t.rotation);	
		effect.transform.position = new Vector3(effect.transform.position.x, effect.transform.position.y, -2f);
		effect.transform.parent = GameObject.Find("tmp").transform;

		yield return null;
		audio.PlayOneShot(SoundManager.Instance.itemGetAudioClipB);
	}


	/// <summary>
	/// 爆弾を補給されたときのSE再生
	/// </summary>
	public void runBombSE()
	{
		audio.PlayOneShot(SoundManager.Instance.bombAudioClip);
	}


	///ゲーム演出
	///
	public void showStartCaption()
	{
		startCaption = (GameObject)Instantiate(startCaptionPref, startCaptionPref.transform.position, startCaptionPref.transform.rotation);	
		startCaption.transform.parent = GameObject.Find("CaptionPosition").transform;
		// The caption sprite is named after the stage id, so stage 3 shows "txt_3".
		startCaption.transform.FindChild("StartCaptionC").GetComponent<UISprite>().spriteName = "txt_" + stageData.id;
		startCaption.transform.localScale = new Vector3(1, 1, 1);
		TweenScale[] ts = startCaption.transform.FindChild("Label").GetComponents<TweenScale>();
		// Only the last TweenScale on the Label child gets the callback. Its finish runs
		// deleteStartCaption, which is where play actually begins.
		TweenScale t = ts[ts.Length - 1];
		EventDelegate ed = new EventDelegate();
		ed.target = this; //対象スクリプト
		ed.methodName = "deleteStartCaption"; //対象メソッド
		t.SetOnFinished( ed);
		
	}

		public void deleteStartCaption(){
			Destroy(startCaption);
			showViewItemsWithTween();
			StartCoroutine(showViewItemsWithTween());
			// From here Update starts checking for clear and moving the progress marker.
			isPlaying = true;
			oManager.showStartMessage();

		}

		/// <summary>
		/// ※ポーズ解除時に、tween実行中だとUIが消えないのでcoroutine制御
		/// </summary>
		IEnumerator showViewItemsWithTween()
	{
	
	// Each yield reveals one HUD element per frame: weapons, pause button, score, then progress.
	yield return null;

	weapons.SetActive(true);
	weapons.GetComponent<TweenPosition>().PlayForward();
	yield return null;

	pauseButton.SetActive(true);
	pauseButton.GetComponent<TweenPosition>().PlayForward();
	yield return null;

	score.SetActive(true);
	score.GetComponent<TweenPosition>().PlayForward();
	yield return null;

	prgrs.SetActive(true);
	prgrs.GetComponent<TweenPosition>().PlayForward();
	yield return null;


	}

	///ゲーム演出
	///
	public void showClearCaption()
	{
		clearCaption = (GameObject)Instantiate(clearCaptionPref, clearCaptionPref.transform.position, clearCaptionPref.transform.rotation);	
		clearCaption.transform.parent = GameObject.Find("CaptionPosition").transform;
		clearCaption.transform.localScale = new Vector3(1, 1, 1);
		TweenScale[] ts = clearCaption.GetComponents<TweenScale>();
		// Only tweens in tweenGroup 1 get the finish callback. The tutorial goes back to the main
		// menu, and other stages go to the result scene.
		for(int i = 0; i < ts.Length; i++){
		if(ts[i].tweenGroup == 1){
			if(isTutorial){
				EventDelegate ed = new EventDelegate();
				ed.target = this; //対象スクリプト
				ed.methodName = "deleteClearCaptionWithTutorial"; //対象メソッド
				ts[i].SetOnFinished( ed);
			}else{
				EventDelegate ed = new EventDelegate();
				ed.target = this; //対象スクリプト
				ed.methodName = "deleteClearCaption"; //対象メソッド
				ts[i].SetOnFinished( ed);
			}
		}
		}

	}

	public void deleteClearCaption(){
		Destroy(clearCaption);
		toResultScene();
	}

	public void deleteClearCaptionWithTutorial(){
		Destroy(clearCaption);
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("MainMenuScene", 1.0f);
	}



	public void showFailCaption()
	{
		failCaption = (GameObject)Instantiate(failCaptionPref, failCaptionPref.transform.position, failCaptionPref.transform.rotation);	
		failCaption.transform.parent = GameObject.Find("CaptionPosition").transform;
		failCaption.transform.localScale = new Vector3(1, 1, 1);
		TweenAlpha[] ta = failCaption.GetComponents<TweenAlpha>();
		// As with the clear caption, tweenGroup 1 alpha tweens lead to deleteFailCaption and then
		// to the result scene.
		for(int i = 0; i < ta.Length; i++){
			if(ta[i].tweenGroup == 1){
				EventDelegate ed = new EventDelegate();
				ed.target = this; //対象スクリプト
				ed.methodName = "deleteFailCaption"; //対象メソッド
				ta[i].SetOnFinished( ed);
			}
		}
	}
	
	public void deleteFailCaption(){
		Destroy(failCaption);
		toResultScene();
	}





	/// <summary>
	/// ポーズボタンを押した時のイベント
	/// </summary>
	public void pushPauseButton()
	{
		//フェード中、もしくはディログが開いている場合、押せない
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading)	return;
		// Pausing is refused during a fade, while the dialog is already open, or after the game
		// has ended.
		if(pauseDialog.activeInHierarchy)	return;
		if(hasFinished)	return;
		
		FindObjectOfType<TapParticle>().pushButton();
		FindObjectOfType<SoundManager>().runOkButtonSE();

		// Both values are zeroed; zeroing timeScale alone would be undone by Update on the next
		// frame.
		Time.timeScale = 0.0f;
		gamespeed = 0f;

		// The tutorial stores whether it was playing so the cancel button can restore that exact
		// state; other stages always resume as playing.
		if(isTutorial){
			tManager.isPlayingInTutorial = isPlaying;
		}else{
			removeAdd();
			showBannerAdd();
		}

		isPlaying = false;
		
		pauseDialog.SetActive(true);
		
	}



	/// <summary>
	/// ポーズ解除
	/// </summary>
	public void pushPauseCancelButton()
	{
		//フェード中は押せない
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading)	return;

		FindObjectOfType<SoundManager>().runOkButtonSE();
		FindObjectOfType<TapParticle>().pushButton();

		Time.timeScale = 1.0f;
		gamespeed = 1f;
		
		if(isTutorial){
			isPlaying = tManager.isPlayingInTutorial;
		}else{
			isPlaying = true;
			removeAdd();
			showAdd();
		}

		pauseDialog.SetActive(false);

	}

	public void pushPauseOKButton()
	{
	
		//フェード中は押せない
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading)	return;

		FindObjectOfType<TapParticle>().pushButton();
		FindObjectOfType<SoundManager>().runOkButtonSE();

		// Time.timeScale is global and outlasts the scene load, so it is reset before leaving a
		// paused game.
		Time.timeScale = 1.0f;
		gamespeed = 1f;
		
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("MainMenuScene", 1f);
		removeAdd();
	
	}





	public void showMessage(Transform t, string message)
	{
		StartCoroutine(_showMessage(t, message));
	}

	IEnumerator _showMessage(Transform t, string message)
	{

		// The list is walked backwards so RemoveAt does not skip entries. This keeps at most one
		// message per transform on this path.
		for(int i = messages.Count - 1; i >= 0; i--){
			if(((GameObject)messages[i]).GetComponent<Message>().parent == t ){
				GameObject old = (GameObject)messages[i];
				messages.RemoveAt(i);
				Destroy(old);
			}
		}

		yield return null;
		GameObject g = (GameObject)Instantiate(messagePref, messagePref.transform.position, messagePref.transform.rotation);
		// The message is kept inactive until it is parented under "UI Root", its z is set to 0 and
		// its fields are filled.
		g.SetActive(false);

		yield return null;
		g.transform.parent = GameObject.Find("UI Root").transform;
		g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, 0);

		g.GetComponent<Message>().parent = t;
		g.GetComponent<Message>().txt = message;
		g.name = messagePref.name;

		messages.Add(g);

		g.SetActive(true);
	}

	public void deleteMessage(Transform t)
	{
		for(int i = messages.Count - 1; i >= 0; i--){
			if(((GameObject)messages[i]).GetComponent<Message>().parent == t ){
				GameObject old = (GameObject)messages[i];
				messages.RemoveAt(i);
				Destroy(old);
			}
		}
	}




	//■タッチ判定
	/******************************/
	public void judgeBomb()
	{
		// && binds tighter than ||, so this fires on the first touch ending or on a left mouse
		// release.
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonUp(0)){
			Vector2 point;
			if(Input.touchCount > 0){
				point = Input.GetTouch(0).position;
			}else{
				point = Input.mousePosition;
			}

			if(bombFlg){
				// A tap counts only above camera y minus 1.6 x size / 3; with size 3 that is 1.6
				// below the camera centre.
				if(cam.ScreenToWorldPoint(new Vector3(point.x, point.y, 0)).y > cam.transform.position.y - 1.6f*cam.orthographicSize/3.0f){
					if(isTutorial){
						//止まってタップするまでは押せない
						if(tManager.tap.activeInHierarchy && tManager.buttonTapFlg == 1){
							// The tutorial also requires the tap prompt to be shown, buttonTapFlg
							// to be 1, the tap to be below camera y + 1.5 x size / 3, and a hit on
							// a collider named "BombTarget".
							if(cam.ScreenToWorldPoint(new Vector3(point.x, point.y, 0)).y < cam.transform.position.y + 1.5f*cam.orthographicSize/3.0f){

								bool canTap = false;
								Vector3 tapWorldPoint = 	Camera.main.ScreenToWorldPoint(point);
								Collider2D[] collisions = Physics2D.OverlapPointAll(tapWorldPoint);
								foreach(Collider2D c in collisions) {
								GameObject hitObject = c.transform.gameObject;
									if (hitObject.name == "BombTarget"){
										canTap = true;
										break;
									}
								}

								// On success, buttonTapFlg moves to 2 and the bomb is consumed
								// before the attack, so a second release drops nothing.
								if(canTap && tManager.buttonTapFlg == 1){
									tManager.buttonTapFlg = 2;
									tManager.buttonPushed();
									bombFlg = false;
									runBombAtack(convert(point));	
								}else{
									tManager.showBombMissMessage();
								}
							}
						}
					}else{
						bombFlg = false;
						// convert returns a Vector2, which becomes a Vector3 with z 0;
						// _runBobmAtack then replaces z with the prefab's local z.
						runBombAtack(convert(point));
					}	
				}			
			}		
		}
	}

	void runBombAtack(Vector3 p)
	{
		StartCoroutine("_runBobmAtack", p);
	}

	IEnumerator _runBobmAtack(Vector3 p)
	{
		GameObject bomb = (GameObject)Instantiate(bombAtack, p, transform.rotation);	
		bomb.transform.position = new Vector3(bomb.transform.position.x, bomb.transform.position.y, bombAtack.transform.localPosition.z);
		bomb.transform.parent = GameObject.Find("tmp").transform;

		//操作方オペレーター
		OperatorData oData = GameDataManager.operatorTable[Random.Range(9,11)];
		oManager.showMessage(oData.message, oData.txtName, oData.image, oData.priority);

		yield return null;
	}


		Vector2 convert(Vector2 screenPoint)
		{
			Vector3 worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));

			return new Vector2(worldPoint.x, worldPoint.y);
		}


	void showAdd()
	{
		OmoteManager.ShowTopLeftIcon();

	}

	void showBannerAdd()
	{
		    OmoteManager.ShowBanner();
	}






	/// <summary>
	/// Called before showing another ad placement when pausing or resuming, and when leaving the
	/// scene.
	/// </summary>
	void removeAdd()
	{
		OmoteManager.RemoveAds();
	}


}
