/*
 * Shows a remodel dialog for one saved unit, picked by unitIndex, and carries out the remodel when
 * the player confirms. toActive shows the container and dialog. setView then finds the unit's save
 * record, name row and class row in the GameDataManager tables, and fills the labels, ship sprite,
 * star icons, cost and three seven-bar stat gauges. pushRemodelButton checks the buttonCount
 * debounce shared through CustomizeSceneManager. It then either shows a shortfall dialog or calls
 * runRemodel, which rewrites the save, deducts money, saves and reports achievements. unitIndex
 * must be set before toActive, because setView reads it.
 */
using UnityEngine;

public class RemodelMenuManager : MonoBehaviour {
	public GameObject shipImg;
	public GameObject stars;
	public GameObject dialog;
	public GameObject container;
	public GameObject classLabel;
	public GameObject nameLabel;
	public GameObject moneyTitleLabel;
	public GameObject moneyLabel;
	public GameObject parameter1;
	public GameObject parameter2;
	public GameObject parameter3;
	public GameObject remodelButton;
	public GameObject remodelButtonLabel;
	/// <summary>
	/// Index into GameDataManager.saveUnits of the unit the dialog shows; setView reads it and
	/// runRemodel writes the new class id back through it.
	/// </summary>
	public int unitIndex = 0;
	
	/// <summary>
	/// Copied from unitData.upgcos by setView; pushRemodelButton compares it with the player's
	/// money and runRemodel subtracts it.
	/// </summary>
	private int needMoney = 0;
	private SaveUnit saveUnit;
	private UnitData unitData;
	/// <summary>
	/// The class the unit becomes after remodelling; it equals unitData when the class has no next
	/// class.
	/// </summary>
	private UnitData nextUnitData;
	private NameData nameData;
	/// <summary>
	/// Found once in Start; its buttonCount is the tap debounce shared with the other menus, and it
	/// hides this menu and shows dialogs.
	/// </summary>
	private CustomizeSceneManager cManager;
	
	void Start(){
		// Both panels start hidden and are shown only through toActive.
		this.container.SetActive (false);
		this.dialog.SetActive (false);
		this.cManager = GameObject.FindObjectOfType<CustomizeSceneManager> ();
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Refreshes every label from the current save each time the menu opens, then restarts the
	/// scale tween so the dialog pops in.
	/// </summary>
	public void toActive(){
		this.container.SetActive (true);
		this.dialog.SetActive (true);
		this.setView ();
		
		// ResetToBeginning before PlayForward restarts the tween from its first frame, even if an
		// earlier opening left it finished.
		this.dialog.GetComponent<TweenScale>().ResetToBeginning();
		this.dialog.GetComponent<TweenScale>().PlayForward();
	}
	
	public void toInActive(){
		this.dialog.SetActive (false);
		this.container.SetActive (false);
	}
	
	private void setView(){
		// The lookups below are linear scans by id; if no row matches, the field keeps the value
		// from an earlier call, or null on the first call.
		this.saveUnit = GameDataManager.saveUnits [this.unitIndex];
		
		foreach (NameData n in GameDataManager.nameTable) {
			if (this.saveUnit.unitNameId == n.id) {
				this.nameData = n;
				break;
			}
		}
		
		foreach(UnitData u in GameDataManager.unitTable){
			if(this.saveUnit.unitId == u.id){
				this.unitData = u;
				break;
			}
		}
		
		// upgtgt 0 means the class has no next class, and the dialog shows the class itself.
		// nextUnitData is only looked up when a next class exists.
		this.nextUnitData = this.unitData;
		if (this.unitData.upgtgt != 0) {
			foreach (UnitData nu in GameDataManager.unitTable) {
				if (this.unitData.upgtgt == nu.id) {
					this.nextUnitData = nu;
					break;
				}
			}
		}
		
		// The class label shows the class after remodelling, while the name label shows the unit's
		// own name.
		this.classLabel.GetComponent<UILabel> ().text = this.nextUnitData.unitname;
		this.nameLabel.GetComponent<UILabel> ().text = this.nameData.nameName;
		
		// Keyed on the current class id, each case picks the large ship sprite, which of three
		// stars are shown and which star backgrounds use star_big_b_up. Example: id 0 shows two
		// stars with the up sprite on the second background, while id 2 shows three stars and no
		// up sprite. Any id not listed falls to the default, which matches case 8.
		switch (this.unitData.id) {
		case 0:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_dnbattleship_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (false);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b_up";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b";
			
			break;

		case 1:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_superdnbattleship_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (true);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b_up";
			
			break;

		case 2:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_superdnbattleship_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (true);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b";
			
			break;

		case 3:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_heavy_cruiser_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (false);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b_up";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b";
			
			break;

		case 4:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_superheavy_cruiser_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (true);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b_up";
			
			break;

		case 5:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_superheavy_cruiser_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (true);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b";
			
			break;

		case 6:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_heavy_destroyer_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (false);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b_up";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b";
			
			break;

		case 7:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_superheavy_destroyer_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (true);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b_up";
			
			break;

		case 8:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_superheavy_destroyer_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (true);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b";
			
			break;

		default:
			this.shipImg.GetComponent<UISprite> ().spriteName = "unit_superheavy_destroyer_L";
			
			this.stars.transform.FindChild ("star1").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star2").gameObject.SetActive (true);
			this.stars.transform.FindChild ("star3").gameObject.SetActive (true);
			
			this.stars.transform.FindChild ("star1b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star2b").GetComponent<UISprite> ().spriteName = "star_big_b";
			this.stars.transform.FindChild ("star3b").GetComponent<UISprite> ().spriteName = "star_big_b";
			
			break;
		}

		// Attack and defence are divided by 6 to get bar units, while speed is used as it is.
		// Example: attack 18 gives 3.0, so bars 0 to 2 are lit.
		float atk = this.unitData.attack / 6.0f;
		float dif = this.unitData.deffence / 6.0f;
		float spd = this.unitData.speed;
		// When no next class exists, the next values are set equal to the current ones below, so
		// no bar is drawn as an upgrade.
		float nextAtk = 0.0f;
		float nextDif = 0.0f;
		float nextSpd = 0.0f;
		
		if (this.unitData.upgtgt != 0) {
			this.needMoney = this.unitData.upgcos;
			this.moneyTitleLabel.GetComponent<UILabel> ().text = "改装費用";
			// Affordability only sets colours here, with the NGUI colour markup turning the cost
			// red when money is short and green otherwise; pushRemodelButton makes the real check.
			if (this.needMoney > GameDataManager.saveData.money) {
				this.moneyLabel.GetComponent<UILabel> ().text =  "[ff0000]" + this.needMoney + "[-]G";
				this.remodelButtonLabel.GetComponent<UILabel>().color = new Color(0.84f, 0.50f, 0.50f);

			} else {
				this.moneyLabel.GetComponent<UILabel>().text = "[00ff00]" + needMoney + "[-]G";
				this.remodelButtonLabel.GetComponent<UILabel>().color = Color.white;

			}
			
			nextAtk = this.nextUnitData.attack / 6.0f;
			nextDif = this.nextUnitData.deffence / 6.0f;
			nextSpd = this.nextUnitData.speed;
		} else {
			// needMoney is still copied, although pushRemodelButton returns early for a class with
			// no next class before using it.
			this.needMoney = this.unitData.upgcos;
			this.moneyLabel.GetComponent<UILabel>().text = string.Empty;
			this.moneyTitleLabel.GetComponent<UILabel>().text = string.Empty;

			this.remodelButtonLabel.GetComponent<UILabel>().color = new Color(0.84f,0.50f,0.50f);
						
			nextAtk = atk;
			nextDif = dif;
			nextSpd = spd;
		}
		
		// UIButtonColor tweens its target back to its stored default or hover colour, which would
		// overwrite the label colour set above; only the component whose tweenTarget is the label
		// gets the new colours.
		foreach (UIButtonColor bc in this.remodelButton.GetComponents<UIButtonColor>()) {
			if(bc.tweenTarget == this.remodelButtonLabel){
				bc.defaultColor = this.remodelButtonLabel.GetComponent<UILabel>().color;
				bc.hover = this.remodelButtonLabel.GetComponent<UILabel>().color;
				bc.UpdateColor(true);
			}
		}
		
		// Each stat has seven bars: a bar is on below the current value, up between the current
		// and next value, and off beyond that. Example: atk 2.5 and nextAtk 4.0 give bars 0 to 2
		// on, bar 3 up and bars 4 to 6 off.
		for (int i = 0; i < 7; i++) {
			UISprite atkSprite = this.parameter1.transform.FindChild ("para" + i).GetComponent<UISprite> ();
			UISprite difSprite = this.parameter2.transform.FindChild ("para" + i).GetComponent<UISprite> ();
			UISprite spdSprite = this.parameter3.transform.FindChild ("para" + i).GetComponent<UISprite> ();
			
			if (i < atk) {
				atkSprite.spriteName = "status_bar_on";
			} else if (i < nextAtk) {
				atkSprite.spriteName = "status_bar_up";
			} else {
				atkSprite.spriteName = "status_bar_off";
			}
			
			if (i < dif) {
				difSprite.spriteName = "status_bar_on";
			} else if (i < nextDif) {
				difSprite.spriteName = "status_bar_up";
			} else {
				difSprite.spriteName = "status_bar_off";
			}
			
			if (i < spd) {
				spdSprite.spriteName = "status_bar_on";
			} else if (i < nextSpd) {
				spdSprite.spriteName = "status_bar_up";
			} else {
				spdSprite.spriteName = "status_bar_off";
			}
		}
		
	}
	
	public void pushCloseButton(){
		// A positive buttonCount means another button was pressed recently, so the tap is ignored;
		// setting it to 0.5 blocks further taps while it stays positive.
		if (this.cManager.buttonCount > 0) {
			return;
		}
		this.cManager.buttonCount = 0.5f;
		
		SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
		GameObject.FindObjectOfType<TapParticle> ().pushButton ();
		
		this.cManager.hideRemodelMenu ();
	}
	
	public void pushRemodelButton(){
		// A class with no next class (upgtgt 0) cannot be remodelled; its button is shown greyed.
		if (this.cManager.buttonCount > 0 || this.unitData.upgtgt == 0) {
			return;
		}
		this.cManager.buttonCount = 0.5f;
		
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		GameObject.FindObjectOfType<TapParticle> ().pushButton ();
		
		// On a shortfall nothing changes and a dialog shows the missing amount, current money and
		// cost. Example: money 300 and cost 500 show 200 missing.
		if (this.needMoney > GameDataManager.saveData.money) {
			string conf = "所持金が[ff0000]" + (this.needMoney - GameDataManager.saveData.money) + "[-]G足りません。\n\n"
				+ "所持金 [ff0000]" + GameDataManager.saveData.money + "[-]G\n"
				+ "改装費用 [ff0000]" + this.needMoney + "[-]G";
			this.cManager.showDialog2(conf, "OK", 4);
		} else {
			// After a successful remodel, control passes from this menu to the ship edit menu.
			this.runRemodel();
			this.cManager.hideRemodelMenu();
			GameObject.FindObjectOfType<EditShipMenuManager>().toActive();
		}
	}
	
	/// <summary>
	/// Makes no money or next-class check itself; pushRemodelButton makes both before calling it.
	/// </summary>
	public void runRemodel(){
		// The unit keeps its save record and name, and only its class id is swapped; the save is
		// written before the effects and labels refresh.
		GameDataManager.saveUnits [this.unitIndex].unitId = this.nextUnitData.id;
		GameDataManager.saveData.money = GameDataManager.saveData.money - this.needMoney;
		GameDataManager.Save ();
		
		this.cManager.soundUp ();
		this.cManager.showKaisouEffect ();
		this.cManager.setLabels ();
		
		SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.UPGRADE);
		
		// PARA_MAX is reported only when the first five save slots all hold units (id not -1) and
		// each has attack/6, defence/6 and speed of at least 5. Fewer than five slots, an empty
		// slot or any lower stat clears the flag.
		bool allParaMax = true;
		
		if (GameDataManager.saveUnits.Length < 5) {
			allParaMax = false;
		} else {
			for (int i = 0; i < 5; i++) {
				SaveUnit su = GameDataManager.saveUnits [i];
				
				if (su.id == -1) {
					allParaMax = false;
					break;
				} else {
					float atk = su.atk / 6;
					float dif = su.dif / 6;
					float spd = su.spd;
					
					if (atk < 5 || dif < 5 || spd < 5) {
						allParaMax = false;
						break;
					}
					
				}
				
			}
		}
		
		if (allParaMax) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.PARA_MAX);
		}
	}
}
