/*
 * Handles the first step of adding a ship to a slot: three buttons show the names and costs of
 * unitTable entries 0, 3 and 6, each cost coloured by whether saveData.money covers it. A press,
 * after the shared buttonCount guard, records the choice, hands unitIndex and the matching class
 * id to NewShipBuyMenuManager and asks CustomizeSceneManager to show that menu. runNewship is a
 * separate path that draws a name, inserts and reorders the unit, saves and announces it. It uses
 * the names cached by setView and the selection from the last press.
 */
using UnityEngine;
using System.Collections;

public class NewShipMenuManager : MonoBehaviour {

	public GameObject buyButton1;
	public GameObject buyButton2;
	public GameObject buyButton3;

	public GameObject buyButton1Name;
	public GameObject buyButton2Name;
	public GameObject buyButton3Name;
	
	public GameObject buyButton1Cost;
	public GameObject buyButton2Cost;
	public GameObject buyButton3Cost;

	public int unitIndex;
	/// <summary>
	/// Button index 0 to 2 from the last press; runNewship maps it back to a class and a name, and
	/// it is 0 before any press.
	/// </summary>
	private int selectNum;
	
	private CustomizeSceneManager cManager;

	/// <summary>
	/// Filled by setView so runNewship can name the class in its message; null until toActive has
	/// run.
	/// </summary>
	private string shipName1;
	private string shipName2;
	private string shipName3;

	// Use this for initialization
	void Start () {

		cManager = FindObjectOfType<CustomizeSceneManager> ();

		// Starts the panel shifted sideways by cManager.baseWidth, at z -1.
		transform.localPosition = new Vector3(cManager.baseWidth, 0, -1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void toActive(){
		setView ();
		cManager.setText (12);
	}

	void setView(){

		// Entries are taken by array position, not looked up by id, so unitTable must hold the
		// three classes at 0, 3 and 6 to match the ids pushBuyButton passes on.
		UnitData unit1 = GameDataManager.unitTable [0];
		UnitData unit2 =GameDataManager.unitTable [3];
		UnitData unit3 = GameDataManager.unitTable [6];

		buyButton1Name.GetComponent<UILabel> ().text = unit1.unitname;
		shipName1 = unit1.unitname;
		buyButton2Name.GetComponent<UILabel> ().text = unit2.unitname;
		shipName2 = unit2.unitname;
		buyButton3Name.GetComponent<UILabel> ().text = unit3.unitname;
		shipName3 = unit3.unitname;

		buyButton1Cost.GetComponent<UILabel> ().text = "費用　" + unit1.cos + " G";

        // An unaffordable cost is dimmed, and the button's UIButtonColor takes the same colour so
        // hover or release does not bring the old one back.
        if (unit1.cos > GameDataManager.saveData.money) {
			buyButton1Cost.GetComponent<UILabel>().color = new Color(0.84F,0.5F,0.5F);
		} else {
			buyButton1Cost.GetComponent<UILabel>().color = Color.white;
		}

		foreach (UIButtonColor btnClr in buyButton1.GetComponents<UIButtonColor>()) {
			if (btnClr.tweenTarget == buyButton1Cost) {
				btnClr.defaultColor = buyButton1Cost.GetComponent<UILabel>().color;
				btnClr.hover = buyButton1Cost.GetComponent<UILabel>().color;
				btnClr.UpdateColor(true);
			}
		}

		buyButton2Cost.GetComponent<UILabel> ().text = "費用　" + unit2.cos + " G";

        if (unit2.cos > GameDataManager.saveData.money) {
			buyButton2Cost.GetComponent<UILabel>().color = new Color(0.84F,0.5F,0.5F);
		} else {
			buyButton2Cost.GetComponent<UILabel>().color = Color.white;
		}

		foreach (UIButtonColor btnClr in buyButton2.GetComponents<UIButtonColor>()) {
			if (btnClr.tweenTarget == buyButton2Cost) {
				btnClr.defaultColor = buyButton2Cost.GetComponent<UILabel>().color;
				btnClr.hover = buyButton2Cost.GetComponent<UILabel>().color;
				btnClr.UpdateColor(true);
			}
		}

		buyButton3Cost.GetComponent<UILabel> ().text = "費用　" + unit3.cos + " G";

        if (unit3.cos > GameDataManager.saveData.money) {
			buyButton3Cost.GetComponent<UILabel>().color = new Color(0.84F,0.5F,0.5F);
		} else {
			buyButton3Cost.GetComponent<UILabel>().color = Color.white;
		}

		foreach (UIButtonColor btnClr in buyButton3.GetComponents<UIButtonColor>()) {
			if (btnClr.tweenTarget == buyButton3Cost) {
				btnClr.defaultColor = buyButton3Cost.GetComponent<UILabel>().color;
				btnClr.hover = buyButton3Cost.GetComponent<UILabel>().color;
				btnClr.UpdateColor(true);
			}
		}

	}

	/// <summary>
	/// Each of the three wrappers applies the same guard, sound and particle before passing its
	/// button index on.
	/// </summary>
	public void pushBuyButton1(){
        if (cManager.buttonCount > 0.0f) { return; }
        cManager.buttonCount = 0.5f;
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();

        FindObjectOfType<TapParticle>().pushButton();
		pushBuyButton (0);
	}

	public void pushBuyButton2(){
        if (cManager.buttonCount > 0.0f) { return; }
        cManager.buttonCount = 0.5f;
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
		pushBuyButton (1);
	}

	public void pushBuyButton3(){
        if (cManager.buttonCount > 0.0f) { return; }
        cManager.buttonCount = 0.5f;
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
		pushBuyButton (2);
	}

	private void pushBuyButton(int index){
		selectNum = index;
		int unitType = 0;
		// Indexes outside 0 to 2 leave unitType at 0.
		switch (index) {
		case 0:
			unitType = 0;
			break;
		case 1:
			unitType = 3;
			break;
		case 2:
			unitType = 6;
			break;
		}
		// The buy menu's setView reads unitId, so both values are set before the menu is shown.
		NewShipBuyMenuManager bManager = FindObjectOfType<NewShipBuyMenuManager> ();
		bManager.unitIndex = unitIndex;
		bManager.unitId = unitType;

		cManager.showNewShipBuyMenu ();
	}

	public void runNewship(){

		string shipName = string.Empty;
		int unitType = 0;
		// selectNum values outside 0 to 2 leave shipName empty and unitType 0.
		switch (selectNum) {
		case 0:
			shipName = shipName1;
			unitType = 0;
			break;
		case 1:
			shipName = shipName2;
			unitType = 3;
			break;
		case 2:
			shipName = shipName3;
			unitType = 6;
			break;
		}

		NameData[] tmpNameTable = GameDataManager.nameTable;
		SaveUnit[] tmpSaveUnits = GameDataManager.saveUnits;

		ArrayList aTable = new ArrayList ();
		ArrayList bTable = new ArrayList ();
		ArrayList cTable = new ArrayList ();
		// Same name draw as the buy menu: names held by any save slot are excluded, and the
		// highest non-empty weight group is sampled uniformly.
		for (int i = 0; i < tmpNameTable.Length; i++) {
			if(tmpNameTable[i].unitId == unitType){
				bool isExist = false;
				for(int j = 0; j < tmpSaveUnits.Length; j++){
					if(tmpNameTable[i].id == tmpSaveUnits[j].unitNameId){
						isExist = true;
						break;
					}
				}
				if(!isExist){
					if(tmpNameTable[i].weight == 3){
						aTable.Add(tmpNameTable[i]);
					}else if(tmpNameTable[i].weight == 2){
						bTable.Add(tmpNameTable[i]);
					}else if(tmpNameTable[i].weight == 1){
						cTable.Add(tmpNameTable[i]);
					}
				}
			}
		}

		NameData nameData;
		if (aTable.Count > 0) {
			nameData = (NameData)aTable[UnityEngine.Random.Range (0, aTable.Count)];
		} else if (bTable.Count > 0) {
			nameData = (NameData)bTable[UnityEngine.Random.Range (0, bTable.Count)];
		} else {
			nameData = (NameData)cTable [UnityEngine.Random.Range (0, cTable.Count)];
		}

		SaveUnit newUnit = new SaveUnit ();
		newUnit.id = unitIndex;
		newUnit.unitId = unitType;
		newUnit.unitNameId = nameData.id;

		// The unit is placed in slot unitIndex, and the swap pass then packs occupied slots first,
		// ordered by class group.
		tmpSaveUnits [unitIndex] = newUnit;
		for (int i = 0; i < tmpSaveUnits.Length-1; i++) {
			for(int j = i+1; j < tmpSaveUnits.Length; j++){
				if(tmpSaveUnits[j].id != -1){
					// Grouped by unitId / 3, as NewShipBuyMenuManager does, so the three tiers of a
					// class stay together.
					if(tmpSaveUnits[i].unitId / 3 > tmpSaveUnits[j].unitId / 3 || tmpSaveUnits[i].id == -1){
						SaveUnit tmpSaveUnit = tmpSaveUnits[i];
						tmpSaveUnits[i] = tmpSaveUnits[j];
						tmpSaveUnits[j] = tmpSaveUnit;

					}
				}
			}
		}
		GameDataManager.saveUnits = tmpSaveUnits;

		// Saved without changing saveData.money; only NewShipBuyMenuManager's runNewship deducts a
		// cost.
		GameDataManager.Save ();

		string message = "新たに配備された\n[00ff00]"+shipName+"[-]は\n[00ff00]" + nameData.nameName + "[-]\nと名付けられました！";
		cManager.showDialog2 (message, "OK",6);

		// エフェクトを出して，サウンド
		cManager.soundUp ();
		cManager.showCustomEffect ();
        SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.NEW_SHIP);
    }

}
