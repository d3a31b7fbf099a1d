/*
 * Shows the purchase dialog for one ship class and carries out the purchase. A caller sets
 * unitIndex (the save slot) and unitId (the class) and then calls toActive. toActive runs setView,
 * which looks the class up in GameDataManager.unitTable, draws a name no save slot uses yet, and
 * fills the labels, star icons, stat bars and cost colouring. The buy button only opens a
 * shortfall or confirmation dialog through CustomizeSceneManager. When runNewship is called, it
 * writes the unit into GameDataManager.saveUnits, reorders the slots, deducts the cost and saves,
 * using the nameData and cost left by the last setView.
 */
using UnityEngine;
using System.Collections;

public class NewShipBuyMenuManager : MonoBehaviour {

	/// <summary>
	/// Found in Start; used for dialogs and effects and for its shared buttonCount press guard.
	/// </summary>
	private CustomizeSceneManager cManager;
	/// <summary>
	/// The name drawn by the latest setView; runNewship stores its id in the new unit.
	/// </summary>
	private NameData nameData;
	/// <summary>
	/// The unitTable entry whose id equals unitId; keeps its previous value if setView finds no
	/// match.
	/// </summary>
	private UnitData unitData;

	public GameObject shipImg;
	public GameObject stars;
	public GameObject dialog;
	public GameObject container;

	public GameObject classLabel;
	public GameObject nameLabel;
	
	public GameObject moneyLabel;

	public GameObject buyButton;
	public GameObject buyButtonLabel;

	public GameObject parameter1;
	public GameObject parameter2;
	public GameObject parameter3;

	/// <summary>
	/// Copied from unitData.cos in setView, compared with saveData.money when buying and subtracted
	/// in runNewship.
	/// </summary>
	private int cost;
	/// <summary>
	/// Slot of GameDataManager.saveUnits that runNewship overwrites; also stored as the new unit's
	/// id.
	/// </summary>
	public int unitIndex;
	/// <summary>
	/// Class id that setView matches against both unitTable ids and nameTable unitIds.
	/// </summary>
	public int unitId;


	// Use this for initialization
	void Start () {
		cManager = FindObjectOfType<CustomizeSceneManager> ();

		// Both panels start hidden, so the menu only appears through toActive.
		container.SetActive(false);
		dialog.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void toActive(){
		setView ();
		container.SetActive(true);
		dialog.SetActive (true);

		// Each setView call draws a fresh random name, so the name shown, and later saved by
		// runNewship, is the one from this second call.
		setView ();
		// Rewinding the scale tween before playing it makes the pop-in restart from its first
		// frame on every opening, not just the first.
		dialog.GetComponent<TweenScale> ().ResetToBeginning ();
		dialog.GetComponent<TweenScale> ().PlayForward ();

	}

	public void toInActive(){
		dialog.SetActive (false);
		container.SetActive(false);
	}

	void setView(){
		// Searched by id, not by array position, so the table order does not matter here.
		for (int i = 0; i < GameDataManager.unitTable.Length; i++) {
			UnitData tmpUnit = GameDataManager.unitTable[i];
			if(tmpUnit.id == unitId){
				unitData = tmpUnit;
				break;
			}
		}

		NameData[] tmpNameTable = GameDataManager.nameTable;
		SaveUnit[] tmpSaveUnits = GameDataManager.saveUnits;

		// Candidate names split by weight: 3 into aTable, 2 into bTable, 1 into cTable; names with
		// any other weight are dropped.
		ArrayList aTable = new ArrayList ();
		ArrayList bTable = new ArrayList ();
		ArrayList cTable = new ArrayList ();
		// 条件を満たす艦船名をList化
		for (int i = 0; i < tmpNameTable.Length; i++) {
			if(tmpNameTable[i].unitId == unitId){
				bool isExist = false;
				// すでに所持している名前かどうか
				for(int j = 0; j < tmpSaveUnits.Length; j++){
					// A name counts as owned when any save slot's unitNameId equals its id.
					if(tmpNameTable[i].id == tmpSaveUnits[j].unitNameId){
						isExist = true;
						break;
					}
				}
				// レアリティの優先度にしたがって配列に格納
				if(!isExist){
					if(tmpNameTable[i].weight == 3){// A
						aTable.Add(tmpNameTable[i]);
					}else if(tmpNameTable[i].weight == 2){//B
						bTable.Add(tmpNameTable[i]);
					}else if(tmpNameTable[i].weight == 1){//C
						cTable.Add(tmpNameTable[i]);
					}
				}
			}
		}

		// 優先度が高い名前からランダムで選択
		if (aTable.Count > 0) {
			nameData = (NameData)aTable[UnityEngine.Random.Range (0, aTable.Count)];
		} else if (bTable.Count > 0) {
			nameData = (NameData)bTable[UnityEngine.Random.Range (0, bTable.Count)];
		} else {
			nameData = (NameData)cTable [UnityEngine.Random.Range (0, cTable.Count)];
		}

		classLabel.GetComponent<UILabel> ().text = unitData.unitname;
		nameLabel.GetComponent<UILabel> ().text = nameData.nameName;

		cost = unitData.cos;

		// The cost is wrapped in an NGUI colour tag, red when money falls short and green
		// otherwise, and the buy label is dimmed or set to white to match; money equal to the cost
		// counts as affordable.
		if (cost > GameDataManager.saveData.money) {
			moneyLabel.GetComponent<UILabel>().text = "[ff0000]"+cost+"[-]G";
			buyButtonLabel.GetComponent<UILabel>().color = new Color(0.84F,0.5F,0.5F);
		} else {
			moneyLabel.GetComponent<UILabel>().text = "[00ff00]"+cost+"[-]G";
			buyButtonLabel.GetComponent<UILabel>().color = Color.white;
		}

		// The UIButtonColor that tints the buy label keeps its own default and hover colours and
		// would restore them on hover or release, so both are set to the new label colour and
		// applied at once.
		foreach (UIButtonColor btnClr in buyButton.GetComponents<UIButtonColor>()) {
			if (btnClr.tweenTarget == buyButtonLabel) {
				btnClr.defaultColor = buyButtonLabel.GetComponent<UILabel>().color;
				btnClr.hover = buyButtonLabel.GetComponent<UILabel>().color;
				btnClr.UpdateColor(true);
			}
		}

		// Ids follow a tier pattern: id % 3 of 0, 1 or 2 shows one, two or three filled stars and
		// gives the matching outline the up sprite. Example: id 4 lights star1 and star2 and marks
		// star2b. Ids not listed fall to default, which repeats case 8.
		switch (unitData.id) {
		case 0:
			shipImg.GetComponent<UISprite>().spriteName = "unit_battleship_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(false);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b";
			break;
		case 1:
			shipImg.GetComponent<UISprite>().spriteName = "unit_dnbattleship_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b";
			break;
		case 2:
			shipImg.GetComponent<UISprite>().spriteName = "unit_superdnbattleship_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(true);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			break;
		case 3:
			shipImg.GetComponent<UISprite>().spriteName = "unit_light_cruiser_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(false);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b";
			break;
		case 4:
			shipImg.GetComponent<UISprite>().spriteName = "unit_heavy_cruiser_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b";
			break;
		case 5:
			shipImg.GetComponent<UISprite>().spriteName = "unit_superheavy_cruiser_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(true);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			break;
		case 6:
			shipImg.GetComponent<UISprite>().spriteName = "unit_light_destroyer_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(false);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b";
			break;
		case 7:
			shipImg.GetComponent<UISprite>().spriteName = "unit_heavy_destroyer_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(false);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b";
			break;
		case 8:
			shipImg.GetComponent<UISprite>().spriteName = "unit_superheavy_destroyer_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(true);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			break;
		default:
			shipImg.GetComponent<UISprite>().spriteName = "unit_superheavy_destroyer_L";
			stars.transform.FindChild("star1").gameObject.SetActive(true);
			stars.transform.FindChild("star2").gameObject.SetActive(true);
			stars.transform.FindChild("star3").gameObject.SetActive(true);
			stars.transform.FindChild("star1b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star2b").GetComponent<UISprite>().spriteName = "star_big_b";
			stars.transform.FindChild("star3b").GetComponent<UISprite>().spriteName = "star_big_b_up";
			break;
		}

		// Attack and defence are divided by 6 while speed is used as is; bar i lights when i is
		// below the value. Example: attack 20 gives 3.33, lighting bars 0 to 3 of the seven.
		float attack = unitData.attack / 6F;
		float defence = unitData.deffence / 6F;
		float speed = unitData.speed;

		// Each parameter object needs children named para0 to para6.
		for (int i = 0; i < 7; i++) {
			UISprite atkSprite = parameter1.transform.FindChild("para"+i).GetComponent<UISprite>();
			UISprite difSprite = parameter2.transform.FindChild("para"+i).GetComponent<UISprite>();
			UISprite spdSprite = parameter3.transform.FindChild("para"+i).GetComponent<UISprite>();

			if(i < attack){
				atkSprite.spriteName = "status_bar_on";
			}else{
				atkSprite.spriteName = "status_bar_off";
			}

			if(i < defence){
				difSprite.spriteName = "status_bar_on";
			}else{
				difSprite.spriteName = "status_bar_off";
			}

			if(i < speed){
				spdSprite.spriteName = "status_bar_on";
			}else{
				spdSprite.spriteName = "status_bar_off";
			}
		}
	}

    public void pushCloseButton() {
        // Presses are ignored while cManager.buttonCount is positive; setting it to 0.5 makes
        // later presses on any button with the same check return early until it is no longer
        // positive.
        if (cManager.buttonCount > 0.0f) { return; }
        cManager.buttonCount = 0.5f;

        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();

        FindObjectOfType<TapParticle>().pushButton();

        cManager.hideNewShipBuyMenu();
    }

    public void pushBuyButton(int index) {
        if (cManager.buttonCount > 0.0f) { return; }
        cManager.buttonCount = 0.5f;

        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();

        FindObjectOfType<TapParticle>().pushButton();
        // Shortfall example: cost 1200 with 800 money reports 400 missing in a one-button dialog;
        // otherwise a confirm-or-cancel dialog names the class and the drawn name.
        if (cost > GameDataManager.saveData.money) {
			string message =  "所持金が[ff0000]"+(cost - GameDataManager.saveData.money)+"[-]G足りません。\n\n"+
				"所持金 [ff0000]"+GameDataManager.saveData.money+"[-]G\n"+
					"[ff0000]"+unitData.unitname+"[-]の購入費用 [ff0000]"+cost+"[-]G";
			cManager.showDialog2 (message,"OK",9);
        } else {
            string message =  "新たな[00ff00]" + unitData.unitname + " " + nameData.nameName + "[-]を\n配備します。";
            cManager.showDialog(message,"配備する","やめる", 9);
        }

	}

	public void runNewship(){
		// The array is changed in place and then assigned back to GameDataManager.saveUnits.
		SaveUnit[] tmpSaveUnits = GameDataManager.saveUnits;
		SaveUnit newUnit = new SaveUnit ();
		newUnit.id = unitIndex;
		newUnit.unitId = unitId;
		newUnit.unitNameId = nameData.id;

		// The new unit goes into the chosen slot first; the sort that follows can move it, while
		// its id keeps the original slot index.
		tmpSaveUnits [unitIndex] = newUnit;
		// Pairwise swap pass that moves occupied slots (id not -1) ahead of empty ones and orders
		// occupied slots by unitId / 3. Example: [empty, unitId 6, unitId 0] becomes [unitId 6,
		// empty, unitId 0], then [unitId 0, empty, unitId 6], then [unitId 0, unitId 6, empty].
		for (int i = 0; i < tmpSaveUnits.Length-1; i++) {
			for(int j = i+1; j < tmpSaveUnits.Length; j++){
				if(tmpSaveUnits[j].id != -1){
					if(tmpSaveUnits[i].unitId / 3 > tmpSaveUnits[j].unitId / 3 || tmpSaveUnits[i].id == -1){
						SaveUnit tmpSaveUnit = tmpSaveUnits[i];
						tmpSaveUnits[i] = tmpSaveUnits[j];
						tmpSaveUnits[j] = tmpSaveUnit;

					}
				}
			}
		}
		GameDataManager.saveUnits = tmpSaveUnits;

		// Money is reduced before Save, so the deduction is written together with the new unit.
		GameDataManager.saveData.money -= cost;

		GameDataManager.Save ();

		cManager.soundUp ();
		cManager.showCustomEffect ();
		cManager.setLabels ();

        SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.NEW_SHIP);
    }
}
