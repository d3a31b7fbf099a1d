/*
 * Drives the secret weapon menu, which lists five weapons with their level and whether an upgrade
 * is both available and affordable. Each weapon's level is an index stored in saveData and used to
 * pick its row in the matching GameDataManager table. In that row, upgtgt 0 marks the last level
 * and upgcos is the price of the next upgrade. toActive refreshes the view, sets the guide text
 * and reports achievements for maxed weapons. The five push handlers share CustomizeSceneManager's
 * buttonCount debounce and pass a weapon id from 0 to 4 to the upgrade menu.
 */
using UnityEngine;

public class SecretWeaponMenuManager : MonoBehaviour {
	public GameObject bombButton;
	public GameObject healButton;
	public GameObject atkButton;
	public GameObject difButton;
	public GameObject planeButton;
	
	public GameObject bombLevelLabel;
	public GameObject healLevelLabel;
	public GameObject atkLevelLabel;
	public GameObject difLevelLabel;
	public GameObject planeLevelLabel;
	
	public GameObject bombLevelTitleLabel;
	public GameObject healLevelTitleLabel;
	public GameObject atkLevelTitleLabel;
	public GameObject difLevelTitleLabel;
	public GameObject planeLevelTitleLabel;
	
	public GameObject bombLevelMaxLabel;
	public GameObject healLevelMaxLabel;
	public GameObject atkLevelMaxLabel;
	public GameObject difLevelMaxLabel;
	public GameObject planeLevelMaxLabel;
	
	public GameObject bombUp;
	public GameObject healUp;
	public GameObject atkUp;
	public GameObject difUp;
	public GameObject planeUp;
	
	private CustomizeSceneManager cManager;
	
	// Use this for initialization
	void Start () {
		this.cManager = GameObject.FindObjectOfType<CustomizeSceneManager>();
		// The menu starts at x equal to CustomizeSceneManager.baseWidth instead of being
		// deactivated.
		this.transform.localPosition = new Vector3(cManager.baseWidth, 0, -1);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// swMenuを開く
	public void toActive(){
		this.setView ();
		this.cManager.setText(13);
		
		// Achievements are checked each time the menu opens, so a weapon maxed since the last
		// visit is reported on the next one.
		this.sendAchievements();
	}
	
	private void setView(){
		// Each stock value is used directly as a table index, so every table needs a row for each
		// saved level; upgtgt and upgcos come from the current level's row.
		int bombUpgtgt = GameDataManager.swBombTable[GameDataManager.saveData.stockSecretWeaponBomb].upgtgt;
		int healUpgtgt = GameDataManager.swHealTable[GameDataManager.saveData.stockSecretWeaponHeal].upgtgt;
		int atkUpgtgt = GameDataManager.swAtkTable[GameDataManager.saveData.stockSecretWeaponAtk].upgtgt;
		int difUpgtgt = GameDataManager.swDifTable[GameDataManager.saveData.stockSecretWeaponDif].upgtgt;
		int planeUpgtgt = GameDataManager.swPlaneTable[GameDataManager.saveData.stockSecretWeaponPlane].upgtgt;
		
		int bombCost = GameDataManager.swBombTable[GameDataManager.saveData.stockSecretWeaponBomb].upgcos;
		int healCost = GameDataManager.swHealTable[GameDataManager.saveData.stockSecretWeaponHeal].upgcos;
		int atkCost = GameDataManager.swAtkTable[GameDataManager.saveData.stockSecretWeaponAtk].upgcos;
		int difCost = GameDataManager.swDifTable[GameDataManager.saveData.stockSecretWeaponDif].upgcos;
		int planeCost = GameDataManager.swPlaneTable[GameDataManager.saveData.stockSecretWeaponPlane].upgcos;
		
		int money = GameDataManager.saveData.money;
		
		// At the last level (upgtgt 0) the max label replaces the level number and its title;
		// otherwise the level shown is the index plus one, so index 0 displays 1.
		if (bombUpgtgt == 0) {
			this.bombLevelLabel.SetActive(false);
			this.bombLevelTitleLabel.SetActive(false);
			this.bombLevelMaxLabel.SetActive(true);
		} else {
			this.bombLevelLabel.SetActive(true);
			this.bombLevelTitleLabel.SetActive(true);
			this.bombLevelMaxLabel.SetActive(false);
			this.bombLevelLabel.GetComponent<UILabel>().text = "" + (GameDataManager.saveData.stockSecretWeaponBomb + 1);
			this.bombLevelLabel.GetComponent<UILabel>().color = Color.red;
		}
		// The up marker appears only when a next level exists and its cost is within the player's
		// money; a cost equal to the money counts as affordable.
		if (bombUpgtgt == 0 || bombCost > money) {
			this.bombUp.SetActive(false);
		} else {
			this.bombUp.SetActive(true);
		}
		
		if (healUpgtgt == 0) {
			this.healLevelLabel.SetActive(false);
			this.healLevelTitleLabel.SetActive(false);
			this.healLevelMaxLabel.SetActive(true);
		} else {
			this.healLevelLabel.SetActive(true);
			this.healLevelTitleLabel.SetActive(true);
			this.healLevelMaxLabel.SetActive(false);
			this.healLevelLabel.GetComponent<UILabel>().text = "" + (GameDataManager.saveData.stockSecretWeaponHeal + 1);
			this.healLevelLabel.GetComponent<UILabel>().color = Color.white;
		}
		// Same rule as for the bomb: the marker needs both a next level and enough money.
		if (healUpgtgt == 0 || healCost > money) {
			this.healUp.SetActive(false);
		} else {
			this.healUp.SetActive(true);
		}
		
		if (atkUpgtgt == 0) {
			this.atkLevelLabel.SetActive(false);
			this.atkLevelTitleLabel.SetActive(false);
			this.atkLevelMaxLabel.SetActive(true);
		} else {
			this.atkLevelLabel.SetActive(true);
			this.atkLevelTitleLabel.SetActive(true);
			this.atkLevelMaxLabel.SetActive(false);
			this.atkLevelLabel.GetComponent<UILabel>().text = "" + (GameDataManager.saveData.stockSecretWeaponAtk + 1);
			this.atkLevelLabel.GetComponent<UILabel>().color = Color.white;
		}
		if (atkUpgtgt == 0 || atkCost > money) {
			this.atkUp.SetActive(false);
		} else {
			this.atkUp.SetActive(true);
		}
		
		if (difUpgtgt == 0) {
			this.difLevelLabel.SetActive(false);
			this.difLevelTitleLabel.SetActive(false);
			this.difLevelMaxLabel.SetActive(true);
		} else {
			this.difLevelLabel.SetActive(true);
			this.difLevelTitleLabel.SetActive(true);
			this.difLevelMaxLabel.SetActive(false);
			this.difLevelLabel.GetComponent<UILabel>().text = "" + (GameDataManager.saveData.stockSecretWeaponDif + 1);
			this.difLevelLabel.GetComponent<UILabel>().color = Color.white;
		}
		if (difUpgtgt == 0 || difCost > money) {
			this.difUp.SetActive(false);
		} else {
			this.difUp.SetActive(true);
		}
		
		if (planeUpgtgt == 0) {
			this.planeLevelLabel.SetActive(false);
			this.planeLevelTitleLabel.SetActive(false);
			this.planeLevelMaxLabel.SetActive(true);
			this.planeLevelLabel.GetComponent<UILabel>().text = "Max";
			this.planeLevelLabel.GetComponent<UILabel>().color = Color.red;
		} else {
			this.planeLevelLabel.SetActive(true);
			this.planeLevelTitleLabel.SetActive(true);
			this.planeLevelMaxLabel.SetActive(false);
			this.planeLevelLabel.GetComponent<UILabel>().text = "" + (GameDataManager.saveData.stockSecretWeaponPlane + 1);
			this.planeLevelLabel.GetComponent<UILabel>().color = Color.white;
		}
		// The plane follows the same marker rule as the other four weapons.
		if (planeUpgtgt == 0 || planeCost > money) {
			this.planeUp.SetActive(false);
		} else {
			this.planeUp.SetActive(true);
		}
	}
	
	/// <summary>
	/// Ignored while buttonCount is positive; otherwise it sets the 0.5 debounce, plays the OK
	/// sound and tap effect, then opens the upgrade menu for weapon 0.
	/// </summary>
	public void pushBombButton(){
		if (this.cManager.buttonCount > 0) {
			return;
		}
		this.cManager.buttonCount = 0.5f;
		
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		GameObject.FindObjectOfType<TapParticle> ().pushButton ();
		
		this.pushButton (0);
	}
	
	public void pushHealButton(){
		if (this.cManager.buttonCount > 0) {
			return;
		}
		this.cManager.buttonCount = 0.5f;
		
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		GameObject.FindObjectOfType<TapParticle> ().pushButton ();
		
		this.pushButton(1);
	}
	
	public void pushAtkButton(){
		if (this.cManager.buttonCount > 0) {
			return;
		}
		this.cManager.buttonCount = 0.5f;
		
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		GameObject.FindObjectOfType<TapParticle> ().pushButton ();
		
		this.pushButton(2);
	}
	
	public void pushDifButton(){
		if (this.cManager.buttonCount > 0) {
			return;
		}
		this.cManager.buttonCount = 0.5f;
		
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		GameObject.FindObjectOfType<TapParticle> ().pushButton ();
		
		this.pushButton (3);
	}
	
	public void pushPlaneButton(){
		if (this.cManager.buttonCount > 0) {
			return;
		}
		this.cManager.buttonCount = 0.5f;
		
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		GameObject.FindObjectOfType<TapParticle> ().pushButton ();
		
		this.pushButton(4);
	}
	
	/// <summary>
	/// The id maps 0 to 4 onto bomb, heal, attack, defence and plane, matching the five push
	/// handlers. It is set on the upgrade menu before showUpdateWeaponMenu so that menu opens on
	/// the chosen weapon.
	/// </summary>
	private void pushButton(int itemId){
		UpdateWeaponMenuManager uw = GameObject.FindObjectOfType<UpdateWeaponMenuManager> ();
		uw.itemId = itemId;
		
		this.cManager.showUpdateWeaponMenu ();
	}
	
	/// <summary>
	/// Reports one achievement for each weapon at its last level, and repeats on every opening, as
	/// nothing here records what was already reported.
	/// </summary>
	private void sendAchievements(){
		
		int bombUpgtgt = GameDataManager.swBombTable[GameDataManager.saveData.stockSecretWeaponBomb].upgtgt;
		int healUpgtgt = GameDataManager.swHealTable[GameDataManager.saveData.stockSecretWeaponHeal].upgtgt;
		int atkUpgtgt = GameDataManager.swAtkTable[GameDataManager.saveData.stockSecretWeaponAtk].upgtgt;
		int difUpgtgt = GameDataManager.swDifTable[GameDataManager.saveData.stockSecretWeaponDif].upgtgt;
		int planeUpgtgt = GameDataManager.swPlaneTable[GameDataManager.saveData.stockSecretWeaponPlane].upgtgt;
		
		if (bombUpgtgt == 0) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.WEAPON_BOMB);
		}
		if (healUpgtgt == 0) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.WEAPON_HEAL);
		}
		if (atkUpgtgt == 0) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.WEAPON_ATK);
		}
		if (difUpgtgt == 0) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.WEAPON_DIF);
		}
		if (planeUpgtgt == 0) {
			SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement ((int)AchieveId.WEAPON_PLANE);
		}
	}
}
