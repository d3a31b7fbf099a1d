/*
 * Builds and runs the post-battle result screen from values the battle left in GameDataManager's
 * static fields: Start picks a star rating, a bonus and a random character message, fills the
 * labels, writes money, item stock and stage stars back to the save data, reports achievements and
 * shows a banner. The stars, labels, share button and message box are then revealed one at a time
 * by Invoke timers. Showing the message box starts a per-frame count-up in Update: first the bonus
 * fills, then score and bonus drain into the money label. The save is written before any of this
 * animation, so the count-up only changes the display. Taps and Escape go through pushBackButton,
 * which first skips a running count-up, then opens one pending item caption per call, and only
 * then fades to the next scene.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class ResultSceneManager : MonoBehaviour {
	
	public GameObject bg1;//背景A
	
	public GameObject bg2;//背景B
	
	public GameObject moneyLabel;//お金

	public GameObject star1;//スター
	public GameObject star2;//スター
	public GameObject star3;//スター
	public GameObject star4;//スター
	public GameObject star5;//スター

	public GameObject scoreLabel;//スコア
	public GameObject bonusLabel;//ボーナス

	public GameObject kamameshiCurrentLabel;//かまめし所持数
	public GameObject kamameshiPlusLabel;//かまめし増加分
	public GameObject manjuCurrentLabel;//やきまんじゅう所持数
	public GameObject manjuPlusLabel;//やきまんじゅう増加分
	public GameObject darumaCurrentLabel;//ダルマ所持数
	public GameObject darumaPlusLabel;//ダルマ増加分

	public GameObject messageBox;
	
	public GameObject messageLabel;
	
	public GameObject messageNameLabel;
	
	public GameObject twitterButton;

	public GameObject girl;
	
	public GameObject kamameshiLabel;
	
	public GameObject manjuLabel;
	
	public GameObject darumaLabel;
	
	public GameObject movieUploadButton;
	
	public GameObject GetItemCaptionPanelDaruma;
	public GameObject GetItemCaptionDaruma;
	
	public GameObject GetItemCaptionPanelKamameshi;
	public GameObject GetItemCaptionKamameshi;
	
	public GameObject GetItemCaptionPanelManju;
	public GameObject GetItemCaptionManju;

	/// <summary>
	/// Stage ids compared with GameDataManager.stageId to choose the ending scene, tweet image and
	/// clear achievements; saveResult also compares them with the open stage taken from
	/// progress/10.
	/// </summary>
	private int ENDINGSTAGE1 = 11;//エンディング突入
	private int ENDINGSTAGE2 = 19;//エンディング戦2

	/// <summary>
	/// Set in setResults when the matching item count rose this battle; showGetItemDialog clears
	/// each flag as it opens that caption, so each caption opens at most once.
	/// </summary>
	private bool manjuFlag;
	private bool kamameshiFlag;
	private bool darumaFlag;
	
	public GameObject errorDialog;
	public GameObject errorDialogText;
	
	StageData stageData;//ステージデータ
	/// <summary>
	/// Copied from GameDataManager.resultId. A value of 1 forces zero stars and bonus and a fixed
	/// tweet text, and only 0 shows the share button. This is separate from
	/// GameDataManager.resultNum, which saveResult sets.
	/// </summary>
	int resultNum;//リザルトナンバー

	//リザルト用パラメータ
	private float killRate = 0;//撃墜率
	private int damagedShip = 0;//使用した沈んだ船数
	private int score = 0;//戦闘終了時スコア
	private int bonus = 0;//ボーナス
	private int starCount = 0;//星の数
	/// <summary>
	/// showScore starts at score and drains to 0 during the count-up. showBonus first climbs from 0
	/// to bonus and then drains to 0 as well.
	/// </summary>
	private int showScore = 0;//カウントアップ用手持ちスコア
	private int showBonus = 0;//カウントアップ用手持ちボーナス
	private int money = 0;//所持金額
	private int showMoney = 0;//カウントアップ用手持ち金額
	private int kamameshiCount;//所持かまめし数
	private int kamameshiPlus;//かまめし獲得数
	private int manjuCount;//所持やきまんじゅう数
	private int manjuPlus;//やきまんじゅう獲得数
	private int darumaCount;//所持ダルマ数
	private int darumaPlus;//ダルマ獲得数
	
	private string messageName;//キャラ名
	private string message;//メッセージ
	
	private bool countFlag = false;//カウントアップフラグ
	private bool bonusCountFlag = false;//ボーナスカウントアップフラグ
	
	/// <summary>
	/// Collects Time.deltaTime so the count sound plays at most about once per 0.02 s instead of
	/// every frame.
	/// </summary>
	private float countSETime = 0;//カウントアップ音を鳴らす間隔調整用
	
	/// <summary>
	/// Blocks repeated upload presses from the press until a Kamcord view callback sets it back to
	/// false.
	/// </summary>
	private bool isShowingKamcord = false;

	// Use this for initialization
	void Start () {
		
		// The caption panels start hidden; showGetItemDialog opens them one by one after the
		// count-up.
		GetItemCaptionPanelDaruma.SetActive(false);
		GetItemCaptionPanelKamameshi.SetActive(false);
		GetItemCaptionPanelManju.SetActive(false);
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_gunma_00");
		
		//セーブデータ読み込み
		GameDataManager.getSaveData();
		// setResults reads the GameDataManager.saveData that getSaveData loads just above.
		GameDataManager.mainMenuNum = 1;
		
		// Order matters: setViews and saveResult read the fields setResults fills, and
		// sendAchievements sums the allStar values that saveResult has just raised.
		setResults();
		
		setViews();
		
		saveResult();
		
		sendAchievements();
		
		//広告表示
		showAdd();
		
		movieUploadButton.SetActive(false);
		// Each handler added here is removed in OnDestroy through UnGunmaRegisterCallbacks.
		kamcordRegisterCallbacks();
	}
	
	//リザルト用データ設定
	void setResults(){

		// Holds the save data read here for the money and item stock values taken further down.
		SaveData saveData = GameDataManager.saveData;
		
		//ステージ情報取得
		for(int i=0;i<GameDataManager.stageTable.Length;i++){
			// Linear scan over the stage table; if several entries share the id, the last one
			// wins.
			if(GameDataManager.stageTable[i].id == GameDataManager.stageId){
				stageData = GameDataManager.stageTable[i];
			}
		}
		
		resultNum = GameDataManager.resultId;
		
		damagedShip = GameDataManager.damagedShip;
		
		// Each damaged ship lowers the rate by 20; for example a rate of 85 with 2 damaged ships
		// gives 45.
		killRate = GameDataManager.killRate - (20 * damagedShip);//撃墜率
		
		score = GameDataManager.score;
		
		// The values are zeroed once they are copied, so this battle's numbers are used only here.
		GameDataManager.damagedShip = 0;
		GameDataManager.killRate = 0;
		GameDataManager.score = 0;

		//獲得星の数、獲得ボーナス設定
		if(resultNum == 1){//ゲームオーバーの場合
			bonus = 0;
			starCount = 0;
		}else if(killRate >= stageData.gekiharitu5){
			bonus = stageData.clearbounus5;
			starCount = 5;
		}else if(killRate >= stageData.gekiharitu4){
			bonus = stageData.clearbounus4;
			starCount = 4;
		}else if (killRate >= stageData.gekiharitu3) {
			bonus = stageData.clearbounus3;
			starCount = 3;
		}else if (killRate >= stageData.gekiharitu2) {
			bonus = stageData.clearbounus2;
			starCount = 2;
		}else if (killRate >= stageData.gekiharitu1) {
			bonus = stageData.clearbounus1;
			starCount = 1;
		}else {
			bonus = 0;
			starCount = 0;
		}
		
		//カウントアップ用スコア変数初期化
		showScore = score;
		// Bonus starts at 0 on screen because Update counts it up from 0 before draining it into
		// money.
		showBonus = 0;
		
		money = saveData.money;//所持金取得
		showMoney = money;
		
		kamameshiCount = saveData.stockKamameshi;
		manjuCount = saveData.stockYakimanju;
		darumaCount = saveData.stockDaruma;
		
		// The item gains are copied and then zeroed, the same as the battle values above.
		kamameshiPlus = GameDataManager.getKamameshi;
		manjuPlus = GameDataManager.getYakimanju;
		darumaPlus = GameDataManager.getDaruma;
		
		
		GameDataManager.getKamameshi = 0;
		GameDataManager.getYakimanju = 0;
		GameDataManager.getDaruma = 0;
		
		// These flags queue the item captions that pushBackButton opens after the count-up.
		if (kamameshiPlus > 0) {
			kamameshiFlag = true;
	}
	
		if (manjuPlus > 0) {
			manjuFlag = true;
	}
	
		if (darumaPlus > 0) {
			darumaFlag = true;
	}
		
		//リザルトメッセージ取得
		System.Collections.ArrayList messageTable = new System.Collections.ArrayList();

		// Keeps only the message entries for this star tier: 0 stars uses result 0, 1 uses 1, 2
		// and 3 share 2, 4 uses 3 and 5 uses 4.
		for (int i = 0; i < GameDataManager.resultTxtTable.Length; i++) {
			switch(starCount) {
			case 0:
				if(GameDataManager.resultTxtTable[i].result == 0) {
					messageTable.Add(GameDataManager.resultTxtTable[i]);
				}
				break;
			case 1:
				if(GameDataManager.resultTxtTable[i].result == 1) {
					messageTable.Add(GameDataManager.resultTxtTable[i]);
				}
				break;
			case 2: 
			case 3:
				if(GameDataManager.resultTxtTable[i].result == 2) {
					messageTable.Add(GameDataManager.resultTxtTable[i]);
				}
				break;
			case 4:
				if(GameDataManager.resultTxtTable[i].result == 3) {
					messageTable.Add(GameDataManager.resultTxtTable[i]);
				}
				break;
				
			case 5:
				if(GameDataManager.resultTxtTable[i].result == 4) {
					messageTable.Add(GameDataManager.resultTxtTable[i]);
				}
				break;
			}
		}
		
		// The int overload of Random.Range excludes its upper bound, so the index falls in 0 to
		// Count-1 and each matching entry is equally likely.
		ResultTxtData rData = (ResultTxtData)messageTable[UnityEngine.Random.Range(0, messageTable.Count)];

		message = rData.txt;
		messageName = rData.txtName;
		// The character's face sprite comes from the same entry, so the portrait matches the
		// chosen message.
		girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = rData.img;
		
	}
	
	//表示設定
	void setViews(){
		
		//文字設定
		moneyLabel.GetComponent<UILabel>().text = "" + money + " G";
		
		//星設定
		if(starCount > 0) {
			// Star n is lit when starCount is at least n; a rating of 3 lights star1 to star3, and
			// the rest keep the sprite set in the scene.
			star1.GetComponent<UISprite>().spriteName = "star_big_a";
			star1.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 0f);
	}
		if(starCount > 1) {
			star2.GetComponent<UISprite>().spriteName = "star_big_a";
			star2.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 0f);
	}
		if(starCount > 2) {
			star3.GetComponent<UISprite>().spriteName = "star_big_a";
			star3.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 0f);
	}
		if(starCount > 3) {
			star4.GetComponent<UISprite>().spriteName = "star_big_a";
			star4.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 0f);
	}
		if(starCount > 4) {
			star5.GetComponent<UISprite>().spriteName = "star_big_a";
			star5.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 0f);
		}
		
		// The "#,##0" format adds group separators, so 12345 shows as "12,345" under a culture
		// that uses commas. Bonus shows showBonus, which is still 0 here.
		scoreLabel.GetComponent<UILabel>().text = string.Format("{0:#,##0}", score);
		bonusLabel.GetComponent<UILabel>().text = string.Format("{0:#,##0}", showBonus);
		
		int manjuNum;
		int darumaNum;
		int kamameshiNum;

		// A negative stored count is shown as 0. saveResult repeats the same clamp, so the saved
		// stock matches what is displayed.
		if (manjuCount < 0) {
			manjuNum = 0;
		} else {
			manjuNum = manjuCount;
		}
		
		if (darumaCount < 0) {
			darumaNum = 0;
		} else {
			darumaNum = darumaCount;
		}
		
		if (kamameshiCount < 0) {
			kamameshiNum = 0;
		} else {
			kamameshiNum = kamameshiCount;
		}

		// Green depends on the stock held before this battle's gain. Holding 2 and gaining 1 shows
		// "03" in white.
		if (kamameshiNum >= 3) {
			kamameshiLabel.GetComponent<UILabel>().color = Color.green;
		} else {
			kamameshiLabel.GetComponent<UILabel>().color = Color.white;
		}
		
		if (manjuNum >= 3) {
			manjuLabel.GetComponent<UILabel>().color = Color.green;
		} else {
			manjuLabel.GetComponent<UILabel>().color = Color.white;
		}
		
		if (darumaNum >= 3) {
			darumaLabel.GetComponent<UILabel>().color = Color.green;
		} else {
			darumaLabel.GetComponent<UILabel>().color = Color.white;
		}
		
			// D2 pads to at least two digits, so 3 held plus 1 gained shows "04"; values over 99
			// show all their digits.
			kamameshiLabel.GetComponent<UILabel>().text =string.Format("{0:D2}", kamameshiNum + kamameshiPlus);
			manjuLabel.GetComponent<UILabel>().text =string.Format("{0:D2}", manjuNum + manjuPlus);
		darumaLabel.GetComponent<UILabel>().text =string.Format("{0:D2}", darumaNum + darumaPlus);
		
		messageNameLabel.GetComponent<UILabel>().text = messageName;
		messageLabel.GetComponent<UILabel>().text = message;

		//スコア隠し
		star1.SetActive(false);
		// Everything is hidden here and revealed by the Invoke chain below, 0.2 s apart. Invoke
		// finds methods by their name string, so renaming a show method breaks its reveal without
		// any compile error.
		star2.SetActive(false);
		star3.SetActive(false);
		star4.SetActive(false);
		star5.SetActive(false);
		
		scoreLabel.SetActive(false);
		bonusLabel.SetActive(false);
		
		messageBox.SetActive(false);
		
		twitterButton.SetActive(false);

		Invoke("showStar0", 1.2f);
		Invoke("showStar1", 1.4f);
		Invoke("showStar2", 1.6f);
		Invoke("showStar3", 1.8f);
		Invoke("showStar4", 2.0f);
		Invoke("showScoreLabel", 2.2f);
		Invoke("showBonusLabel", 2.4f);
		
		Invoke("showTwitterButton", 2.6f);
		
		// showMessageBox starts the bonus count-up, so counting begins about 2.8 s after the scene
		// opens.
		Invoke("showMessageBox", 2.8f);
	}
	
	//アイテム獲得ダイアログ表示
	bool showGetItemDialog() {
		//やきまんじゅうアイテム獲得表示
		if(manjuFlag) {
			// Opens at most one caption per call, in the order manju, kamameshi, daruma, and
			// returns true if it opened one so pushBackButton stops before changing scene. Tapping
			// a caption closes it and calls pushBackButton again, which opens the next pending
			// caption or leaves when none remain.
			manjuFlag = false;
			GetItemCaptionPanelManju.SetActive(true);
			// Resetting before PlayForward restarts the scale tween from its start state each time
			// the caption opens.
			GetItemCaptionManju.GetComponent<TweenScale>().ResetToBeginning();
			GetItemCaptionManju.GetComponent<TweenScale>().PlayForward();
			return true;
		}
		//かまめしアイテム獲得表示
		if(kamameshiFlag) {
			kamameshiFlag = false;
			GetItemCaptionPanelKamameshi.SetActive(true);
			GetItemCaptionKamameshi.GetComponent<TweenScale>().ResetToBeginning();
			GetItemCaptionKamameshi.GetComponent<TweenScale>().PlayForward();
			return true;
		}
		//ダルマアイテム獲得表示
		if(darumaFlag) {
			darumaFlag = false;
			GetItemCaptionPanelDaruma.SetActive(true);
			GetItemCaptionDaruma.GetComponent<TweenScale>().ResetToBeginning();
			GetItemCaptionDaruma.GetComponent<TweenScale>().PlayForward();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Like the other two caption handlers, this ignores taps during a fade, closes its panel and
	/// then continues the pushBackButton chain.
	/// </summary>
	public void pushGetItemCaptionDaruma() {
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
		GetItemCaptionPanelDaruma.SetActive(false);
		pushBackButton();
	}
	
	public void pushGetItemCaptionKamameshi() {
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
		GetItemCaptionPanelKamameshi.SetActive(false);
		pushBackButton();
	}
	
	public void pushGetItemCaptionManju() {
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
		GetItemCaptionPanelManju.SetActive(false);
		pushBackButton();
	}
	
	//リザルトデータの保存
	void saveResult(){
		
		// Applies this battle's results to GameDataManager.saveData and saveStages and writes them
		// with Save. This runs in Start, so the result is kept even if the player leaves during
		// the animation.
		SaveData saveData = GameDataManager.saveData;
		
		int manjuNum;
		int darumaNum;
		int kamameshiNum;
		
		if (manjuCount < 0) {
			manjuNum = 0;
		} else {
			manjuNum = manjuCount;
		}
		
		if (darumaCount < 0) {
			darumaNum = 0;
		} else {
			darumaNum = darumaCount;
		}
		
		if (kamameshiCount < 0) {
			kamameshiNum = 0;
		} else {
			kamameshiNum = kamameshiCount;
		}
		
		// Money and total score each gain score plus bonus, but only money is capped. If MAX_MONEY
		// were 1000, money of 900 plus score 300 and bonus 100 would save as 1000.
		saveData.money += score + bonus;//所持金追加
		if(saveData.money > GameDataManager.MAX_MONEY){
			saveData.money = GameDataManager.MAX_MONEY;
		}
		
		saveData.score += score + bonus;//スコア追加
		
		// Stock is overwritten with the clamped previous count plus the gain, the same numbers
		// setViews displays.
		saveData.stockDaruma = darumaNum + darumaPlus;
		saveData.stockKamameshi = kamameshiNum + kamameshiPlus;
		saveData.stockYakimanju = manjuNum + manjuPlus;
		
		SaveStage[] saveStages = GameDataManager.saveStages;
		//獲得済みの星よりも上回っているかを判定
		int addStar = 0;
		// star keeps the best rating for the stage, while allStar grows only by the improvement. A
		// best of 2 and a new 4 sets star to 4 and adds 2 to allStar; an equal or lower rating
		// changes neither.
		if(saveStages[stageData.id].star < starCount){
			addStar = starCount - saveStages[stageData.id].star;
			saveStages[stageData.id].star = starCount;
		}
		
		//獲得済みの星よりもかせいだ星が多い場合
		if(addStar > 0){
			saveStages[stageData.id].allStar += addStar;
		}
		
		if(GameDataManager.resultId == 0){//正常クリアの場合
			saveStages[stageData.id].battleFlag = 2;//履歴をクリア済みに
			//現在クリアしている最大のステージを開いているか
			int openStage = GameDataManager.saveData.progress/10;
			// progress/10 is the open stage number, for example 60 gives 6. The branch runs only
			// when the cleared stage is at or past the open one and progress is at least 10.
			// Otherwise, such as when replaying an earlier stage, resultNum is 1.
			if(openStage <= GameDataManager.stageId && openStage != 0){//まだ自分より先に行ける状況か
				
				//次のステージを解除
				if(GameDataManager.stageId == ENDINGSTAGE1) {
					GameDataManager.endingFlag = true;
					GameDataManager.resultNum = 4;
				}else if(openStage == ENDINGSTAGE1-1){
					GameDataManager.resultNum = 3;
				}else if(openStage == ENDINGSTAGE2){
					GameDataManager.endingFlag = true;
					GameDataManager.resultNum = 1;
				}else if(saveData.clearCount > 0){
					GameDataManager.resultNum = 1;
				}else{
					GameDataManager.resultNum = 2;//初回クリアかどうか
				}
				
				// Opens the stage after the cleared one; clearing stage 6 sets progress to 70, so
				// openStage becomes 7.
				saveData.progress = GameDataManager.stageId*10+10;
			}else{
				GameDataManager.resultNum = 1;
			}
			
			//星満タンクリア判定
			if(isStarClear()){
				// isStarClear reads saveStages after this stage's star was updated above, so this
				// battle can complete the set. Incrementing clearCount moves the next check to the
				// next clearTable row, and only the first such clear sets progress to 160.
				GameDataManager.allClearFlag = true;
				if(openStage >= ENDINGSTAGE2 && GameDataManager.stageId == ENDINGSTAGE2){
					    GameDataManager.resultNum = 1;
					}else{
						GameDataManager.resultNum = 5;
					}
				saveData.clearCount++;
				if(saveData.clearCount == 1){
					saveData.progress = 160;
				}
			}
		}else{
			GameDataManager.resultNum = 1;
		}
		
		// These assignments put back the same array and save object, and Save then writes them.
		GameDataManager.saveStages = saveStages;
		GameDataManager.saveData = saveData;		
		//リザルトデータ保存
		GameDataManager.Save();	
		
	}
	
	/// <summary>
	/// Escape on an open caption only closes that caption, while tapping a caption also continues
	/// to pushBackButton. With no caption open, Escape acts like a tap. The return skips counting
	/// for that frame.
	/// </summary>
	void Update () {
		
		if (Input.GetKeyUp(KeyCode.Escape) && !SingletonMonoBehaviour<FadeManager>.Instance.isFading) {
			
			if (GetItemCaptionPanelDaruma.activeSelf) {
				SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
				FindObjectOfType<TapParticle>().pushButton();
				GetItemCaptionPanelDaruma.SetActive(false);
				
			} else if (GetItemCaptionPanelKamameshi.activeSelf) {
				SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
				FindObjectOfType<TapParticle>().pushButton();
				GetItemCaptionPanelKamameshi.SetActive(false);
				
			} else if (GetItemCaptionPanelManju.activeSelf) {
				SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
				FindObjectOfType<TapParticle>().pushButton();
				GetItemCaptionPanelManju.SetActive(false);
				
			} else {
				pushBackButton();
			}
			
			return;
		}
		
		// Each counter moves by 9 per frame, so the speed depends on frame rate rather than time.
		int addNum = 9;
		
		// Bonus phase: showBonus rises by 9 per frame and is clamped to bonus, so 40 shows 9, 18,
		// 27, 36, 40. A bonus of 0 clamps on the first frame. Half a second after the phase ends,
		// setCountFlag starts the drain phase.
		if(bonusCountFlag){
			showBonus += addNum;
			if(showBonus >= bonus){
				showBonus = bonus;
				bonusCountFlag = false;
				
				Invoke("setCountFlag", 0.5f);
			}else{
				countSETime += Time.deltaTime;
				
				if(countSETime > 0.02f){
					audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.countAudioClip);
					countSETime = 0;
				}
			}
			bonusLabel.GetComponent<UILabel>().text = string.Format("{0:#,##0}",showBonus);
		}else if(countFlag){
			// Drain phase: up to 9 is moved from bonus and up to 9 from score each frame, and
			// countSE is the total moved. With showBonus 4 and showScore 20, countSE is 13,
			// leaving 0 and 11.
			int countSE = 0;
			if(showBonus > 0){
				if(showBonus < addNum){
					countSE += showBonus;
					showBonus = 0;
				}else{
					countSE += addNum;
					showBonus -= addNum;
				}
			}
			
			if(showScore > 0){
				if(showScore < addNum){
					countSE += showScore;
					showScore = 0;
				}else{
					countSE += addNum;
					showScore -= addNum;
				}
			}
			
			// The displayed money stops at the final total and at MAX_MONEY, the same cap
			// saveResult applied.
			showMoney += countSE;
			if(showMoney >= money + score + bonus){
				showMoney = money + score + bonus;
			}
			if(showMoney >= GameDataManager.MAX_MONEY){
				showMoney = GameDataManager.MAX_MONEY;
			}
			
			// A frame that moves nothing ends the count-up with the result sound.
			if(countSE == 0){
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.resultAudioClip);
				countFlag = false;
			}else{
				countSETime += Time.deltaTime;
				
				if(countSETime > 0.02f){
					audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.countAudioClip);
					countSETime = 0;
				}
			}
			moneyLabel.GetComponent<UILabel>().text = "" + showMoney + " G";
			scoreLabel.GetComponent<UILabel>().text = string.Format("{0:#,##0}", showScore);
			bonusLabel.GetComponent<UILabel>().text = string.Format("{0:#,##0}", showBonus);
		}
	}
	
	/// <summary>
	/// Called by showMessageBox to start the bonus phase of the count-up.
	/// </summary>
	public void setBonusCountFlag(){
		bonusCountFlag = true;
	}
	
	/// <summary>
	/// Called by Invoke from Update once the bonus has finished filling.
	/// </summary>
	public void setCountFlag(){
		
		countFlag = true;
	}
	
	/// <summary>
	/// During a fade, taps are ignored.
	/// </summary>
	public void pushBackButton(){
		
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
		
		// A tap while either phase runs only jumps the labels to their final values. A tap before
		// the message box appears finds both flags false and goes straight to the captions or the
		// scene change.
		if(countFlag || bonusCountFlag){
			SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
			FindObjectOfType<TapParticle>().pushButton();
			cancelCount();
		}else{
			SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
			FindObjectOfType<TapParticle>().pushButton();
			//アイテムが手に入ったときの表示
			if(showGetItemDialog()){
				return;
			}
			
			// After a normal clear, endingFlag selects the ending scene for the two ending stage
			// ids and the main menu otherwise; failing that, allClearFlag goes to the title. Every
			// path removes the banner right after requesting the scene load.
			if(GameDataManager.resultId == 0){
				
				if(GameDataManager.endingFlag){
					if(GameDataManager.stageId == ENDINGSTAGE1){
						SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Ending1Scene", 1.0f);
						removeAdd();
					}else if(GameDataManager.stageId == ENDINGSTAGE2){
						SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Ending2Scene", 1.0f);
						removeAdd();
					}else{
						SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("MainMenuScene",1.0f);
						removeAdd();
					}
				}else if(GameDataManager.allClearFlag){
					//タイトルへ
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("TitleScene", 1.0f);
					removeAdd();
				}else{
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("MainMenuScene",1.0f);
					removeAdd();
				}
			}else{
				//メインメニューへ
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("MainMenuScene",1.0f);
				removeAdd();
			}
		}
	}
	
	bool isStarClear(){
		bool allFiveStars = true;
		
		// Returns false once clearCount is past the last clearTable row, so no further star clears
		// can be counted.
		int clearCount = GameDataManager.saveData.clearCount;
		if(clearCount > GameDataManager.clearTable.Length-1){
			return false;
		}
		ClearData clearData = GameDataManager.clearTable[clearCount];
		
		// Checks stages 1 to min inclusive, skipping index 0. With min = 10, stages 1 through 10
		// must all hold 5 stars.
		for(int i=1;i<=clearData.min;i++){
			if(GameDataManager.saveStages[i].star < 5){
				allFiveStars = false;
				break;
			}
		}
		
		return allFiveStars;
	}
	
	
	//全アニメーションキャンセル
	void cancelTweens(){
		
		TweenAlpha[] tweenAlphas = FindObjectsOfType<TweenAlpha>();
		for(int i=0;i<tweenAlphas.Length;i++){
			if(tweenAlphas[i].gameObject.name != "MessageButton" && tweenAlphas[i].gameObject.name != "MessageResult"){
				tweenAlphas[i].duration = 0.0f;
			}
		}
	}
	
	//カウントアップキャンセル
	void cancelCount(){
		
		audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.resultAudioClip);
		
		// With both flags cleared, Update stops counting and showScore and showBonus are left
		// unused.
		bonusCountFlag = false;
		countFlag = false;
		// The labels are set directly to the totals that Update would have reached; money is
		// capped at MAX_MONEY, as it was saved.
		moneyLabel.GetComponent<UILabel>().text = "" + Mathf.Min(money + score + bonus, GameDataManager.MAX_MONEY) + " G";
		scoreLabel.GetComponent<UILabel>().text = string.Format("{0:#,##0}",0);
		bonusLabel.GetComponent<UILabel>().text = string.Format("{0:#,##0}",0);
	}
	
	//広告表示
	void showAdd(){
		// The banner shown in Start stays up until pushBackButton calls removeAdd on leaving.
		OmoteManager.ShowBanner();
	}
	
	//広告消去
	void removeAdd(){
		OmoteManager.RemoveAds();
	}
	
	public void pushTwitterButton() {
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
		
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		FindObjectOfType<TapParticle>().pushButton();
		// The 0.6 s delay lets the button sound and tap effect play before the share view opens.
		Invoke ("sendTweet", 0.6f);
	}
	
	void sendTweet() {
		
		
		// The same text is used as the video title in uploadMovie.
		string text = getTweetText();
		string url = ServerAPI.PRODUCT_URL;
		string tags = "最強グンマ海軍,サンプル工房";
		string img;
		// Ending stages use fixed images. Other stages pick twi0, twi1 or twi2, because the int
		// Random.Range excludes 3.
		if(GameDataManager.stageId == ENDINGSTAGE1) {
			img = "twi3";
		} else if(GameDataManager.stageId == ENDINGSTAGE2){
			img = "twi4";
		} else {
			img = "twi" + UnityEngine.Random.Range(0,3) + "";
		}
		
		TwitterShareWithResourceImg(text, url, tags, img);
		
		// The Twitter achievement is reported once the share call has been made.
		SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.TWITTER);
	}
	
	string getTweetText() {
		
		// A game over gives a fixed text; otherwise the text includes the stage name from
		// stageData.
		if(resultNum == 1){
			return "最強！グンマ海軍";
		}else{
			int retryNum = 0;//何度目のリトライか
			
			string retryNumText;
			switch(retryNum){
			case 0:retryNumText = "";break;
			case 1:retryNumText = "再ビ";break;
			default:retryNumText = "" + (retryNum + 1) + "度";break;
			}
			
			return "グンマ海軍・大本営発表！攻略拠点「" + stageData.stageName + "」ヲ" + retryNumText + "制圧セリ！";
		}
	}
	
	/// <summary>
	/// The activeSelf guard makes each reveal run once. Star n plays the get-star sound when
	/// starCount is at least n, so a rating of 3 gives three get-star sounds followed by two
	/// not-star sounds.
	/// </summary>
	void showStar0(){
		if(!star1.activeSelf){
			
			star1.SetActive(true);
			if(starCount < 1){
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.resultNotStarAudioClip);
			}else{
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.getStarAudioClip);
			}
		}
	}
	
	void showStar1(){
		if(!star2.activeSelf){
			
			star2.SetActive(true);
			if(starCount < 2){
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.resultNotStarAudioClip);
			}else{
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.getStarAudioClip);
			}
		}
	}
	
	void showStar2(){
		if(!star3.activeSelf){
			
			star3.SetActive(true);
			if(starCount < 3){
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.resultNotStarAudioClip);
			}else{
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.getStarAudioClip);
			}
		}
	}
	
	void showStar3(){
		if(!star4.activeSelf){
			
			star4.SetActive(true);
			if(starCount < 4){
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.resultNotStarAudioClip);
			}else{
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.getStarAudioClip);
			}
		}
	}
	
	void showStar4(){
		if(!star5.activeSelf){
			
			star5.SetActive(true);
			if(starCount < 5){
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.resultNotStarAudioClip);
			}else{
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.getStarAudioClip);
			}
		}
	}
	
	/// <summary>
	/// This guard, like the one in showBonusLabel, makes the reveal and its sound happen only once.
	/// </summary>
	void showScoreLabel(){
		
		if(!scoreLabel.activeSelf){
			audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.scoreSE);
			scoreLabel.SetActive(true);
		}
	}
	
	void showBonusLabel(){
		
		if(!bonusLabel.activeSelf){
			audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.scoreSE);
			bonusLabel.SetActive(true);
		}
	}
	
	/// <summary>
	/// The share button appears only after a normal clear (resultNum 0).
	/// </summary>
	void showTwitterButton(){
		if(resultNum == 0){
			
			if(!twitterButton.activeSelf){
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.scoreSE);
				twitterButton.SetActive(true);
			}
		}
	}
	
	void showMessageBox(){
		if(!messageBox.activeSelf){
			audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.scoreSE);
			messageBox.SetActive(true);
			// Starts the bonus count-up as the message box appears.
			setBonusCountFlag();
			// The upload button shows only while GameDataManager.rec is true; the Kamcord
			// callbacks below clear it on failure.
			if(!GameDataManager.rec){
				movieUploadButton.SetActive(false);
			}else{
				movieUploadButton.SetActive(true);
			}
		}
	}
	
	void sendAchievements() {
		
		// Clear achievements are reported only for a normal clear of one of the two ending stages.
		if(resultNum == 0){
			if(GameDataManager.stageId == ENDINGSTAGE1) {
				SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.CLEAR1);
			} else if(GameDataManager.stageId == ENDINGSTAGE2) {
				SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.CLEAR2);
			}
		}
		
		// Five stars can only come from a non-game-over result, because setResults gives game
		// overs 0. Stage ids outside 1 to 19 report nothing.
		if (starCount == 5) {
			switch (GameDataManager.stageId) {
			case 1: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE1); break;//パーフェクトクリア
			case 2: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE2); break;//パーフェクトクリア
			case 3: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE3); break;//パーフェクトクリア
			case 4: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE4); break;//パーフェクトクリア
			case 5: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE5); break;//パーフェクトクリア
			case 6: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE6); break;//パーフェクトクリア
			case 7: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE7); break;//パーフェクトクリア
			case 8: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE8); break;//パーフェクトクリア
			case 9: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE9); break;//パーフェクトクリア
			case 10: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE10); break;//パーフェクトクリア
			case 11: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE11); break;//パーフェクトクリア
			// Stages 12 to 15 also check whether that group is complete.
			case 12: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE12); judgeKantoClear(); break;//パーフェクトクリア
			case 13: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE13); judgeKantoClear(); break;//パーフェクトクリア
			case 14: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE14); judgeKantoClear(); break;//パーフェクトクリア
			case 15: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAGE15); judgeKantoClear(); break;//パーフェクトクリア
			// Stages 16 to 19 pass plain integer ids instead of AchieveId values.
			case 16: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement(21); break;//パーフェクトクリア
			case 17: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement(22); break;//パーフェクトクリア
			case 18: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement(23); break;//パーフェクトクリア
			case 19: SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement(24); break;//パーフェクトクリア
			default: break;
			}
		} 
		
		// Adds allStar across every stage slot. Each threshold reached is reported again on every
		// result, not only when it is first crossed.
		int totalStarNum = 0;
		
		SaveStage[] saveStages = GameDataManager.saveStages;
		
		for (int i = 0; i < saveStages.Length; i++) {
			totalStarNum += saveStages[i].allStar;
		}
		
		if (totalStarNum >= 20) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAR20);
		}
		if (totalStarNum >= 40) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAR40);
		}
		if (totalStarNum >= 60) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAR60);
		}
		if (totalStarNum >= 80) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAR80);
		}
		if (totalStarNum >= 95) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.STAR95);
		}
		
	}
	
	//関東スター獲得判定
	void judgeKantoClear() {
		
		bool isKantoClear = true;
		SaveStage[] saveStages = GameDataManager.saveStages;
		
		// The group counts as complete only when stages 12, 13, 14 and 15 each have allStar of 5
		// or more; it is then reported as id 20.
		for (int i = 12; i <= 15; i++) {
			if (saveStages[i].allStar < 5) {
				isKantoClear = false;
				break;
			}
		}
		
		if (isKantoClear) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement(20);
		}
	}
	
	//画像共有
	public void TwitterShareWithResourceImg(string text,string url,string tags,string img) {
		
		// For example, "twi2" maps to twi2.png under persistentDataPath.
		string imgPath = Path.Combine(Application.persistentDataPath,img+".png");
		
		// On first use, the image is loaded from Resources under "Img/", encoded as PNG and
		// written to disk; later calls reuse the file.
		if(!File.Exists(imgPath)) {
			Texture2D texture = (Texture2D) Resources.Load("Img/"+img); 
			File.WriteAllBytes(imgPath, texture.EncodeToPNG());
		}
		
		// The share is started only if the file is present.
		if(File.Exists(imgPath)) {
			SNSShare.GetInstance().TwitterShareWithImage(text,url,tags,imgPath);
		}
	}
	
	//動画投稿ボタン押下
	public void uploadMovieButton(){
		// Ignores presses while a Kamcord view is pending.
		if(isShowingKamcord) return;
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		FindObjectOfType<TapParticle>().pushButton();
		
		// On a flagged or disabled recorder, shows the error dialog and hides the button.
		if(MovieManager.kamcordError || !Kamcord.IsEnabled()){
			showErrorDialog("動画投稿機能でエラーが\n発生しました。");
			movieUploadButton.SetActive(false);
		}else{
			// Otherwise the flag blocks further presses, and 0.5 s later uploadMovie passes the
			// tweet text to MovieManager.Stop.
			isShowingKamcord = true;
			
			Invoke("uploadMovie", 0.5f);
			Invoke("setIsPushedKamcord", 1.2f);
		}
	}
	
	//動画投稿実行
	void uploadMovie(){
		MovieManager.Stop(getTweetText());
	}
	
	#region Kamcord による動画通知コールバックメソッド
	//Kamcord 登録用メソッド
	void kamcordRegisterCallbacks() {
		
		//蓮データビューが非表示
		Kamcord.kamcordViewDidNotAppear += gunmaKamcordViewDidNotAppear;
		
		//蓮データビューが表示
		Kamcord.kamcordViewDidAppear += gunmaKamcordViewDidAppear;
		
		//蓮データビューが表示
		Kamcord.kamcordWatchViewDidAppear += gunmaKamcordViewDidAppear;
		
		//蓮データビューが非表示
		Kamcord.kamcordViewWillDisappear += gunmaKamcordViewWillDisappear;
		
		//蓮データビューが非表示
		Kamcord.kamcordWatchViewWillDisappear += gunmaKamcordViewWillDisappear;
		
		//Kamcordの利用可能・不可能が切り替わった際
		Kamcord.isEnabledChanged += gunmaKamcordIsEnabledChanged;
	}
	
	//蓮データビューが表示されなかった場合に蓮側から呼ばれるメソッド
	public void gunmaKamcordViewDidNotAppear(){
		// Clearing rec hides the upload button the next time showMessageBox runs. Resetting
		// isShowingKamcord allows the button to be pressed again.
		GameDataManager.Log("Hello gunmaKamcordViewDidDisappear");
		showErrorDialog("動画投稿機能でエラーが\n発生しました。");
		GameDataManager.rec = false;
		
		isShowingKamcord = false;
	}
	
	//蓮データビューが表示された場合に蓮側から呼ばれるメソッド
	public void gunmaKamcordViewDidAppear(){
		// Opening either the main view or the watch view releases the press lock.
		isShowingKamcord = false;
	}
	
	//蓮データビューが非表示になる場合に蓮側から呼ばれるメソッド
	public void gunmaKamcordViewWillDisappear(){
		isShowingKamcord = false;
	}
	
	//Kamcordの利用可能・不可能が切り替わった場合に呼ばれるメソッド
	public void gunmaKamcordIsEnabledChanged(bool enabled){
		
		GameDataManager.Log("Hello gunmaKamcordIsEnabledChanged");
		
		// Only a change to disabled is handled; re-enabling does nothing here.
		if(!enabled){
			
			GameDataManager.rec = false;
			
			isShowingKamcord = false;
		}
	}
	
	private void setIsPushedKamcord() {
	}
	
	//コールバック抹消用
	void OnDestroy() {
		// The Kamcord events are reached through the type, so they are static and keep their
		// handlers after this scene is destroyed unless removed here.
		UnGunmaRegisterCallbacks();
	}
	
	//Kamcord 登録解除用メソッド
	void UnGunmaRegisterCallbacks() {
		// Each subscription added in kamcordRegisterCallbacks is removed here, including both uses
		// of the shared view handlers.
		Kamcord.kamcordViewDidNotAppear -= gunmaKamcordViewDidNotAppear;
		Kamcord.isEnabledChanged -= gunmaKamcordIsEnabledChanged;
		Kamcord.kamcordViewDidAppear -= gunmaKamcordViewDidAppear;
		Kamcord.kamcordWatchViewDidAppear -= gunmaKamcordViewDidAppear;
		Kamcord.kamcordViewWillDisappear -= gunmaKamcordViewWillDisappear;
		Kamcord.kamcordWatchViewWillDisappear -= gunmaKamcordViewWillDisappear;
	}
	#endregion
	
	
	//エラーダイアログ
	public void showErrorDialog(string error){
		// The dialog stays open until pushErrorOKButton hides it.
		errorDialog.SetActive(true);
		errorDialogText.GetComponent<UILabel>().text = error;
	}
	public void pushErrorOKButton(){
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		FindObjectOfType<TapParticle>().pushButton();
		errorDialog.SetActive(false);
	}
}
