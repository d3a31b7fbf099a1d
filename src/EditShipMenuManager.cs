/*
 * Runs the edit panel for the saved ship at GameDataManager.saveUnits[unitIndex]: it shows the
 * ship's data, sells it, and spends items to raise its attack, defence or speed level. toActive
 * calls setView, which looks up the ship's unit and name entries, caches them in fields, and fills
 * the labels, sprites, stat bars and button tints. The upgrade path runs from the three
 * push*Button handlers through pushUpdateButton, which records targetPara and opens either an item
 * caption panel or the power-up dialog; the dialog's OK button calls runUpdate. runSell empties
 * the slot, reorders the array, credits the sale price and saves. Every button handler shares the
 * cManager.buttonCount press lock, and setView must run before any dialog or update, because they
 * read the cached saveUnit, unitData, nameData and sell.
 */
using UnityEngine;

/// <summary>
/// Must sit in a scene that also holds a CustomizeSceneManager, since Start looks it up and every
/// handler goes through it.
/// </summary>
public class EditShipMenuManager : MonoBehaviour {

	public GameObject classLabel;
	public GameObject nameLabel;

	public GameObject shipImg;
	public GameObject stars;

	public GameObject remodelButtonLabel;
	public GameObject SellButtonLabel;

	public GameObject Atk;
	public GameObject Dif;
	public GameObject Spd;
	public GameObject powerUpDialog,powerUpDialogLabel,powerUpDialogOkButtonLabel;

	public GameObject GetItemCaptionPanelDaruma;
	public GameObject GetItemCaptionDaruma;
	public GameObject GetItemCaptionPanelKamameshi;
	public GameObject GetItemCaptionKamameshi;
	public GameObject GetItemCaptionPanelManju;
	public GameObject GetItemCaptionManju;

	/// <summary>
	/// Found once in Start. It supplies the shared press lock, the dialogs, the sounds and the
	/// label refresh.
	/// </summary>
	private CustomizeSceneManager cManager;

	/// <summary>
	/// Index into GameDataManager.saveUnits. It must be set before toActive, because setView reads
	/// the slot it names.
	/// </summary>
	public int unitIndex;
	
	/// <summary>
	/// nameData, unitData, saveUnit and sell are filled by setView and read later by the dialogs,
	/// runUpdate and runSell.
	/// </summary>
	private NameData nameData;
	private UnitData unitData;
	private SaveUnit saveUnit;
	/// <summary>
	/// Chosen stat: 0 attack, 1 defence, 2 speed. pushUpdateButton sets it, and runUpdate,
	/// showPowerUpDialog and showUseItemDialog branch on it.
	/// </summary>
	private int targetPara;
	private int sell;

	void Start () {
		cManager = FindObjectOfType (typeof(CustomizeSceneManager)) as CustomizeSceneManager;
		// Places the panel at x = cManager.baseWidth and z = -1 before it is first shown.
		transform.localPosition = new Vector3 (cManager.baseWidth, 0F, -1F);
	}
	

	void Update () {

	}

	public void toActive(){
		setView ();
		cManager.setText (15);


	}


	private void setView(){

		// Caches the slot so the dialogs can later show the before and after levels without
		// reading the array again.
		saveUnit = GameDataManager.saveUnits [unitIndex];

		// Linear search on id that stops at the first match. If nothing matches, nameData keeps
		// whatever an earlier call set.
		for (int i = 0; i < GameDataManager.nameTable.Length; i++) {
			NameData nd = GameDataManager.nameTable [i];
			if (saveUnit.unitNameId == nd.id) {
				nameData = nd;
				break;
			}
		}

		foreach (UnitData ud in GameDataManager.unitTable) {
			if (saveUnit.unitId == ud.id) {
				unitData = ud;
				break;
			}
		}


		classLabel.GetComponent<UILabel> ().text = unitData.unitname;
		nameLabel.GetComponent<UILabel> ().text = nameData.nameName;
		// The sale price shown and credited is the unit's buy price.
		sell = unitData.buy;


		// Unit ids come in groups of three (battleship, cruiser, destroyer), and the lit star
		// count is id % 3 + 1. For example, id 4 gives the heavy cruiser sprite with two stars.
		// Any other id falls back to the id 8 look.
		switch (unitData.id) {
		case 0:
			shipImg.GetComponent<UISprite>().spriteName = "unit_battleship_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(false);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			break;
		case 1:
			shipImg.GetComponent<UISprite>().spriteName = "unit_dnbattleship_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			break;
		case 2:
			shipImg.GetComponent<UISprite>().spriteName = "unit_superdnbattleship_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(true);
			break;
		case 3:
			shipImg.GetComponent<UISprite>().spriteName = "unit_light_cruiser_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(false);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			break;
		case 4:
			shipImg.GetComponent<UISprite>().spriteName = "unit_heavy_cruiser_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			break;
		case 5:
			shipImg.GetComponent<UISprite>().spriteName = "unit_superheavy_cruiser_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(true);
			break;
		case 6:
			shipImg.GetComponent<UISprite>().spriteName = "unit_light_destroyer_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(false);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			break;
		case 7:
			shipImg.GetComponent<UISprite>().spriteName = "unit_heavy_destroyer_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			break;
		case 8:
			shipImg.GetComponent<UISprite>().spriteName = "unit_superheavy_destroyer_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(true);
			break;
		default:
			shipImg.GetComponent<UISprite>().spriteName = "unit_superheavy_destroyer_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(true);
			break;
		}

		// Base attack and defence are scaled by float division. Attack 20 gives 3.33, so the bar
		// loop lights bars 0 to 3, four in all. Speed is compared unscaled.
		float atkO = unitData.attack/6F;
		float difO = unitData.deffence/6F;
		float spdO = unitData.speed;
		// Integer division runs before the float conversion, so atk 13 shows level 2. runUpdate
		// adds 6 per upgrade, which raises this level by exactly one each time.
		float atkU = saveUnit.atk/6;
		float difU = saveUnit.dif/6;
		float spdU = saveUnit.spd;

		// Each stat row has seven bar sprites, para0 to para6, under its kihon child. Bar i is lit
		// when i is below the scaled base value.
		for(int i=0;i<7;i++){
			UISprite atkSprite = Atk.transform.FindChild("kihon").FindChild("para"+i).GetComponent<UISprite>();
			UISprite difSprite = Dif.transform.FindChild("kihon").FindChild("para"+i).GetComponent<UISprite>();
			UISprite spdSprite = Spd.transform.FindChild("kihon").FindChild("para"+i).GetComponent<UISprite>();

			if(i<atkO){
				atkSprite.spriteName="status_bar_on";
			}else{
				atkSprite.spriteName="status_bar_off";
			}

			if(i<difO){
				difSprite.spriteName="status_bar_on";
			}else{
				difSprite.spriteName="status_bar_off";
			}

			if(i<spdO){
				spdSprite.spriteName="status_bar_on";
			}else{
				spdSprite.spriteName="status_bar_off";
			}
		
		}

		
		Atk.transform.FindChild("kyoka").FindChild("Lv").GetComponent<UILabel>().text=""+atkU;
		Dif.transform.FindChild("kyoka").FindChild("Lv").GetComponent<UILabel>().text=""+difU;
		Spd.transform.FindChild("kyoka").FindChild("Lv").GetComponent<UILabel>().text=""+spdU;

		GameObject atkCheckImg = Atk.transform.FindChild("kyoka").FindChild("upButton").gameObject;
		GameObject difCheckImg = Dif.transform.FindChild("kyoka").FindChild("upButton").gameObject;
		GameObject spdCheckImg = Spd.transform.FindChild("kyoka").FindChild("upButton").gameObject;
		// The items map to stats as yakimanju to attack, kamameshi to defence, and daruma to
		// speed. The threshold of 3 matches the cost runUpdate deducts. Only the icon changes; the
		// button still works and leads to the item caption instead.
		int kamameshi = GameDataManager.saveData.stockKamameshi;
		int daruma = GameDataManager.saveData.stockDaruma;
		int manju = GameDataManager.saveData.stockYakimanju;

		if(manju<3){
			atkCheckImg.GetComponent<UISprite>().spriteName = "status_none_icon";
			atkCheckImg.GetComponent<UIButton>().normalSprite="status_none_icon";
			atkCheckImg.GetComponent<UIButton>().pressedSprite="status_none_icon_push";
		}else{
			atkCheckImg.GetComponent<UISprite>().spriteName = "status_up_icon";
			atkCheckImg.GetComponent<UIButton>().normalSprite="status_up_icon";
			atkCheckImg.GetComponent<UIButton>().pressedSprite="status_up_icon_push";
		}
		if(kamameshi<3){
			difCheckImg.GetComponent<UISprite>().spriteName = "status_none_icon";
			difCheckImg.GetComponent<UIButton>().normalSprite="status_none_icon";
			difCheckImg.GetComponent<UIButton>().pressedSprite="status_none_icon_push";
		}else{
			difCheckImg.GetComponent<UISprite>().spriteName = "status_up_icon";
			difCheckImg.GetComponent<UIButton>().normalSprite="status_up_icon";
			difCheckImg.GetComponent<UIButton>().pressedSprite="status_up_icon_push";
		}
		if(daruma<3){
			spdCheckImg.GetComponent<UISprite>().spriteName = "status_none_icon";
			spdCheckImg.GetComponent<UIButton>().normalSprite="status_none_icon";
			spdCheckImg.GetComponent<UIButton>().pressedSprite="status_none_icon_push";
		}else{
			spdCheckImg.GetComponent<UISprite>().spriteName = "status_up_icon";
			spdCheckImg.GetComponent<UIButton>().normalSprite="status_up_icon";
			spdCheckImg.GetComponent<UIButton>().pressedSprite="status_up_icon_push";
		}


		//改装可能か
		if (unitData.upgtgt != 0) {
			// A nonzero upgtgt means the unit can still be remodelled, and pushRemodelButton uses
			// the same test. Otherwise the label is tinted reddish at (0.84, 0.5, 0.5).
			remodelButtonLabel.GetComponent<UILabel>().color = Color.white;


		}else{
			remodelButtonLabel.GetComponent<UILabel>().color = new Color(0.84f,0.5f,0.5f);

		}
		Color color = remodelButtonLabel.GetComponent<UILabel>().color;
		// The tint is copied into each UIButtonColor on the parent that targets this label as its
		// default and hover colour. Without this, the button's colour tween would restore its old
		// colour. UpdateColor(true) applies the new colour at once.
		foreach (var buttonColor in remodelButtonLabel.transform.parent.GetComponents<UIButtonColor>())
		{
			if (buttonColor.tweenTarget == remodelButtonLabel)
			{
				buttonColor.defaultColor = color;

				buttonColor.hover = color;
				
				buttonColor.UpdateColor(true);
			}
		}
		
		//売却可能か
		int shipCount = 0;
		// Counts the occupied slots (id != -1) among the first five, skipping indexes past the
		// array's end. Selling is shown as allowed only when more than one ship remains.
		for (int i = 0; i < 5; i++) {
			if (i >= GameDataManager.saveUnits.Length)
				continue;
			SaveUnit su = GameDataManager.saveUnits[i];
			if (su.id != -1)
				shipCount++;
			
		}
		if (shipCount > 1) {
			SellButtonLabel.GetComponent<UILabel>().color = Color.white;
			
			
		}else{
			SellButtonLabel.GetComponent<UILabel>().color = new Color(0.84f,0.5f,0.5f);
			
		}
		
		
		// Same colour sync as for the remodel label, so the sell tint survives hover.
		foreach (var buttonColor in SellButtonLabel.transform.parent.GetComponents<UIButtonColor>())
		{
			if (buttonColor.tweenTarget == SellButtonLabel)
			{
				buttonColor.defaultColor = SellButtonLabel.GetComponent<UILabel>().color;
				
				buttonColor.hover = SellButtonLabel.GetComponent<UILabel>().color;
				
				buttonColor.UpdateColor(true);
			}
		}

		
	}

	/// <summary>
	/// Press lock: any positive buttonCount ignores the tap, and setting it to 0.5 blocks the other
	/// handlers until cManager lowers it back to zero or below.
	/// </summary>
	public void pushRemodelButton(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton();
		
		if (unitData.upgtgt != 0) {
			// Passes the slot on before the remodel menu is shown, so that menu works on the same
			// ship.
			RemodelMenuManager rManager = FindObjectOfType (typeof(RemodelMenuManager)) as RemodelMenuManager;
			rManager.unitIndex = unitIndex;
			cManager.showRemodelMenu ();
		}else{
			string message = "この艦船は既に[ff0000]改装済み[-]です。\n\nこれ以上改装できません。";
			cManager.showDialog2 (message,"OK",3);
		}
		
	}

	public void pushSellButton(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton();
		
		// Recounts at press time instead of trusting the tint set by setView.
		int shipCount = 0;
		for (int i = 0; i < 5; i++) {
			if (i >= GameDataManager.saveUnits.Length)
				continue;
			SaveUnit su = GameDataManager.saveUnits[i];
			if (su.id != -1)
				shipCount++;
			
		}
		if (shipCount > 1) {
			string message = "売却金は[ff0000]" + sell + "[-]Gです。\n\n売却すると二度と元には\n戻せません。";
			cManager.showDialog (message, "売却する", "やめる", 3);
		} else {
			string message = "最後の一艦は\n売却できません。";
			cManager.showDialog2 (message, "OK", 3);
		}

	}

	/// <summary>
	/// Marks the slot empty by setting id, unitId and unitNameId to -1. It then sorts occupied
	/// slots ahead of empty ones, ordered by the unitId / 3 class group. For example, [empty, 7, 1]
	/// becomes [7, empty, 1], then [1, empty, 7], then [1, 7, empty].
	/// </summary>
	public void runSell(){
		SaveUnit[] saveUnits =GameDataManager.saveUnits;
		saveUnits [unitIndex].id = -1;
		saveUnits [unitIndex].unitId = -1;
		saveUnits [unitIndex].unitNameId = -1;


		//左詰めに直す
		for(int i=0;i<saveUnits.Length-1;i++){
			for(int j=i+1;j<saveUnits.Length;j++){
				if(saveUnits[j].id!=-1){
					// A swap happens when slot i is empty or its group is later than slot j's.
					// Ships in the same group are not swapped with each other.
					if(saveUnits[i].unitId/3 > saveUnits[j].unitId/3 ||saveUnits[i].id==-1){
						SaveUnit temp =saveUnits[i];
						saveUnits[i]=saveUnits[j];
						saveUnits[j]=temp;
						
					}
				}
			}
		}

		GameDataManager.saveUnits = saveUnits;
		// The sale price is added and the total is clamped to MAX_MONEY before saving.
		GameDataManager.saveData.money += sell;
		if (GameDataManager.saveData.money > GameDataManager.MAX_MONEY) {
			GameDataManager.saveData.money = GameDataManager.MAX_MONEY;
			
		}
		GameDataManager.Save ();
		cManager.soundMoney ();
		cManager.setLabels ();


	}

	/// <summary>
	/// The three stat buttons each take the press lock themselves. pushUpdateButton does no lock
	/// check of its own.
	/// </summary>
	public void pushAtkButton(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		pushUpdateButton (0);

	}
	
	public void pushDifButton(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		pushUpdateButton (1);

	}
	
	public void pushSpdButton(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		pushUpdateButton (2);
	}

	/// <summary>
	/// With fewer than 3 of the matching item, the item's caption panel opens and no upgrade dialog
	/// appears. Otherwise the dialog opens with its OK button shown (flag 1). targetPara is set
	/// first because both of those branches read it.
	/// </summary>
	private void pushUpdateButton(int index){

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton();
		
		string paramName = "";
		targetPara = index;
		int stock = 0;
		switch (index) {
		case 0:
			stock = GameDataManager.saveData.stockYakimanju;
			paramName = "火力";
			break;
		case 1:
			stock = GameDataManager.saveData.stockKamameshi;
			paramName = "装甲";
			break;
		case 2:
			stock =GameDataManager.saveData.stockDaruma;
			paramName = "速射";
			break;
		}

		if (stock < 3) {
			showUseItemDialog();
		} else {
			string message = "[00ff00]" + unitData.unitname + " " + nameData.nameName + "[-]の\n[00ff00]" + paramName + "[-]を強化します。";
			showPowerUpDialog (message, "強化する", 1);
		}

	}

	/// <summary>
	/// Attack and defence are stored in sixths, so adding 6 raises the shown level by one, while
	/// speed rises by 1. Three items are spent here with no stock check, which relies on
	/// pushUpdateButton opening the dialog only when the stock is at least 3.
	/// </summary>
	public void runUpdate(){
		

		switch (targetPara) {
		case 0:
			GameDataManager.saveUnits [unitIndex].atk += 6;
			GameDataManager.saveData.stockYakimanju -= 3;
			break;
		case 1:
			GameDataManager.saveUnits [unitIndex].dif += 6;
			GameDataManager.saveData.stockKamameshi -= 3;
			break;
		case 2:
			GameDataManager.saveUnits [unitIndex].spd++;
			GameDataManager.saveData.stockDaruma -=3;
			break;
		}
		GameDataManager.Save ();
		


		cManager.soundUp ();
		cManager.showKyoukaEffect ();
		cManager.setLabels ();
		// setView reads the slot again, so the labels, the button icons and the cached saveUnit
		// reflect the increment and the new stock.
		setView ();

		// Runs after Save, so the PARA_MAX check sees the upgraded values.
		sendAchievements ();
	}


	/// <summary>
	/// Flag 1 shows the OK button's parent, and any other value hides it. The dialog is set to
	/// scale zero, then its TweenScale is rewound and played so it grows in.
	/// </summary>
	public void showPowerUpDialog(string txt, string okTxt,int flag){
		powerUpDialogLabel.GetComponent<UILabel>().text = txt;
		powerUpDialogOkButtonLabel.GetComponent<UILabel>().text = okTxt;

		if (flag == 1) {
			powerUpDialogOkButtonLabel.transform.parent.gameObject.SetActive(true);
		} else {
			powerUpDialogOkButtonLabel.transform.parent.gameObject.SetActive(false);

		}

		powerUpDialog.transform.localScale = new Vector3(0,0,0);
		powerUpDialog.SetActive (true);
		powerUpDialog.GetComponent<TweenScale>().ResetToBeginning();
		powerUpDialog.GetComponent<TweenScale>().PlayForward();

		
		string itemName ="";
		switch (targetPara) {
		case 0:
			itemName = "yakimanju";
			break;
		case 1:
			itemName = "kamameshi";
			break;
		case 2:
			itemName = "engidaruma";
			break;
		}

		powerUpDialog.transform.FindChild ("DialogArea").FindChild ("Item1").GetComponent<UISprite> ().spriteName = itemName;

		// Levels come from the cached saveUnit, so setView must have run for this slot. For
		// example, atk 18 shows 3 before and 4 after.
		int after =0;
		int before = 0;
		switch (targetPara) {
		case 0:
			before = saveUnit.atk/6;
			after = before+1;
			break;
		case 1:
			before = saveUnit.dif/6;
			after = before+1;
			break;
		case 2:
			before = saveUnit.spd;
			after = before+1;
			break;
		}

		powerUpDialog.transform.FindChild ("DialogArea").FindChild ("para1").GetComponent<UILabel> ().text = ""+before;
		powerUpDialog.transform.FindChild ("DialogArea").FindChild ("para2").GetComponent<UILabel> ().text = ""+after;
	}

	public void deleteDialog(){
		powerUpDialog.SetActive (false);
	}
	
	/// <summary>
	/// runUpdate runs before the dialog closes, and it rebuilds the view.
	/// </summary>
	public void pushDialogOkButton(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton();
		
		runUpdate ();
		deleteDialog ();
	}
	
	public void pushDialogNoButton(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		// Plays the back sound instead of the OK sound, and closes without spending anything.
		SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE ();
		FindObjectOfType<TapParticle>().pushButton();

		deleteDialog ();
	}



	/// <summary>
	/// Opens the caption panel for the item tied to targetPara and replays its scale tween. A value
	/// outside 0 to 2 opens nothing.
	/// </summary>
	private void showUseItemDialog(){
		switch (targetPara) {
		case 0:
			GetItemCaptionPanelManju.SetActive(true);
			GetItemCaptionManju.GetComponent<TweenScale>().ResetToBeginning();
			GetItemCaptionManju.GetComponent<TweenScale>().PlayForward();
			break;
		case 1:
			GetItemCaptionPanelKamameshi.SetActive(true);
			GetItemCaptionKamameshi.GetComponent<TweenScale>().ResetToBeginning();
			GetItemCaptionKamameshi.GetComponent<TweenScale>().PlayForward();
			break;
		case 2:
			GetItemCaptionPanelDaruma.SetActive(true);
			GetItemCaptionDaruma.GetComponent<TweenScale>().ResetToBeginning();
			GetItemCaptionDaruma.GetComponent<TweenScale>().PlayForward();
			break;
		}
	}


	//ガチャでゲットしたアイテムの確認
	public void pushItemDialogManjuButon(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton();
		// Only closes the panel. The stock and the ship stay unchanged.
		GetItemCaptionPanelManju.SetActive (false);
	}
	/// <summary>
	/// Same as the yakimanju handler, but for the kamameshi panel.
	/// </summary>
	public void pushItemDialogKamameshiButon(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton();
		GetItemCaptionPanelKamameshi.SetActive (false);
	}
	/// <summary>
	/// Same as the yakimanju handler, but for the daruma panel.
	/// </summary>
	public void pushItemDialogDarumaButon(){
		if (cManager.buttonCount > 0)
			return;
		cManager.buttonCount = 0.5F;

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle>().pushButton();
		GetItemCaptionPanelDaruma.SetActive (false);
	}


	//実績解除
	private void sendAchievements()
	{
		// POWERUP is reported after every completed upgrade.
		SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.POWERUP);

		

		// PARA_MAX needs at least five slots, each of the first five occupied, and every ship's
		// attack and defence levels and raw speed each at least 5.
		bool allParaMax = true;
		if(GameDataManager.saveUnits.Length<5){
			allParaMax =false;
		}else{
			for(int i=0;i<5;i++){
				SaveUnit su =GameDataManager.saveUnits[i];
			
				if(su.id==-1){
					allParaMax =false;
					break;
				}
				// Integer division runs before the float conversion, so atk 29 gives 4 and fails
				// the check, while atk 30 gives 5 and passes.
				float fAtk =su.atk/6;
				float fDif =su.dif/6;
				float fSpd =su.spd;
				
				
				GameDataManager.Log("atk"+fAtk+" dif"+fDif+" spd"+fSpd);
				if(fAtk<5 || fDif<5 || fSpd<5 ){
					allParaMax =false;
					break;
				}
				
			}
		}
		
		if (allParaMax) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.PARA_MAX);
			
		}

	}
}
