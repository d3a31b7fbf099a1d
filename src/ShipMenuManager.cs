/*
 * Shows the ship list in the customize scene, with one button per filled save slot and a buy
 * button while a slot is still open, and passes presses on to the edit-ship or new-ship menus.
 * toActive first lays out the buttons through setShipButtons, using GameDataManager.saveUnits and
 * the name and unit tables, then fades the panel in; toInactive fades it out. Both keep colider on
 * for 1.2 seconds and then turn it off through hideColider. Every press handler shares
 * cManager.buttonCount as a short lockout, and pushButton turns a button position into a save
 * index by counting the active buttons before it.
 */
using UnityEngine;
using System.Collections;

public class ShipMenuManager : MonoBehaviour {

	/// <summary>
	/// Five slots, indexed 0 to 4 in setShipButtons and pushButton; which of them are shown depends
	/// on how many save units are filled, not on slot order.
	/// </summary>
	public GameObject[] shipButtons;
	public GameObject buyButton;
	public GameObject colider;

	/// <summary>
	/// Found once in Start and used by every other method, so none of them may run before Start.
	/// </summary>
	private CustomizeSceneManager cManager;

	// Use this for initialization
	void Start () {
        // FindObjectOfType returns the first active CustomizeSceneManager, or null if there is
        // none, in which case the next line throws.
        cManager = (CustomizeSceneManager)GameObject.FindObjectOfType(typeof(CustomizeSceneManager));
        // Places the panel at x = baseWidth relative to its parent, with z = -1.
        transform.localPosition = new Vector3(cManager.baseWidth, 0, -1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //表示
    public void toActive()
    {
        // colider stays on for the length of the fade and is turned off again by hideColider 1.2
        // seconds later.
        colider.SetActive(true);
        // Runs before the tweens so that ship buttons it turns on are found below;
        // GetComponentsInChildren without arguments skips inactive objects, so hidden buttons are
        // not faded.
        setShipButtons();
        cManager.setText(9);

        // Restarts each alpha tween from its first value, so the panel fades in from the start
        // even if an earlier fade-out left it partway.
        foreach (TweenAlpha tween in transform.GetComponentsInChildren<TweenAlpha>())
        {
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        // Tweens on descendants were already reached by the loop above, so they are reset and
        // started again here in the same call.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            foreach (TweenAlpha tween in child.GetComponentsInChildren<TweenAlpha>())
                {
                    tween.enabled = true;
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
        }
        // Invoke calls by method name, so renaming hideColider breaks this call without a compile
        // error.
        Invoke("hideColider", 1.2f);
    }

    /// <summary>
    /// Runs only through Invoke from toActive and toInactive, and turns colider off once the delay
    /// has passed.
    /// </summary>
    void hideColider()
    {
        colider.SetActive(false);
        foreach (TweenAlpha tween in transform.GetComponentsInChildren<TweenAlpha>())
        {
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            foreach (TweenAlpha tween in child.GetComponentsInChildren<TweenAlpha>())
            {
            }
        }
    }

    //表示からの退出
    public void toInactive()
    {
        // colider goes back on while the panel fades out.
        colider.SetActive(true);
        // PlayReverse runs each alpha tween back from its current value without a reset, so a
        // fade-out started during a fade-in turns around where it is.
        foreach (TweenAlpha tween in transform.GetComponentsInChildren<TweenAlpha>())
        {
            tween.enabled = true;
            tween.PlayReverse();
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            foreach (TweenAlpha tween in child.GetComponentsInChildren<TweenAlpha>())
            {
                tween.enabled = true;
                tween.PlayReverse();
            }
        }
        // colider turns off again after 1.2 seconds, whatever the tweens' own durations are.
        Invoke("hideColider", 1.2f);
    }


    //各ボタンの設定
    void setShipButtons()
    {
        // Sorts the buttons into those to show and those to hide, according to how many save slots
        // hold a unit.
        ArrayList enableButtons = new ArrayList();
        ArrayList disableButtons = new ArrayList();
        // cnt counts the slots whose id is not -1, the value that marks an empty slot;
        // pushBuyButton looks for the same -1.
        int cnt = 0;
        SaveUnit[] saveUnits = GameDataManager.saveUnits;
        foreach (SaveUnit su in saveUnits)
        {
            if (su.id != -1)
            {
                cnt++;
            }
        }

        // Each count maps to a fixed set of visible buttons: 1 shows button 0; 2 shows buttons 1
        // and 2; 3 shows 0 to 2; 4 shows 1 to 4; 5 shows all five. A count of 0 or above 5 matches
        // no case, so both lists stay empty, the buy button is hidden and no ship button is
        // changed.
        switch (cnt)
        {
            case 1:
                enableButtons.Add(shipButtons[0]);
                disableButtons.Add(shipButtons[1]);
                disableButtons.Add(shipButtons[2]);
                disableButtons.Add(shipButtons[3]);
                disableButtons.Add(shipButtons[4]);
                break;
            case 2:
                disableButtons.Add(shipButtons[0]);
                enableButtons.Add(shipButtons[1]);
                enableButtons.Add(shipButtons[2]);
                disableButtons.Add(shipButtons[3]);
                disableButtons.Add(shipButtons[4]);
                break;
            case 3:
                enableButtons.Add(shipButtons[0]);
                enableButtons.Add(shipButtons[1]);
                enableButtons.Add(shipButtons[2]);
                disableButtons.Add(shipButtons[3]);
                disableButtons.Add(shipButtons[4]);
                break;
            case 4:
                disableButtons.Add(shipButtons[0]);
                enableButtons.Add(shipButtons[1]);
                enableButtons.Add(shipButtons[2]);
                enableButtons.Add(shipButtons[3]);
                enableButtons.Add(shipButtons[4]);
                break;
            case 5:
                enableButtons.Add(shipButtons[0]);
                enableButtons.Add(shipButtons[1]);
                enableButtons.Add(shipButtons[2]);
                enableButtons.Add(shipButtons[3]);
                enableButtons.Add(shipButtons[4]);
                break;
        }

        // The buy button shows exactly when some button was hidden, which is for counts 1 to 4; at
        // 5 every button is in use.
        if (disableButtons.Count > 0)
        {
            buyButton.SetActive(true);
        }
        else
        {
            buyButton.SetActive(false);
        }

        // Buttons are hidden first, then the loop below turns on only the buttons it fills.
        for (int i = 0; i < disableButtons.Count; i++)
        {
            ((GameObject)disableButtons[i]).SetActive(false);
        }

        // enableButtons is walked alongside saveUnits, so the i-th listed button shows the slot at
        // index i. With a count of 2 and units in slots 0 and 1, shipButtons[1] shows slot 0 and
        // shipButtons[2] shows slot 1. The loop stops when either list runs out.
        for (int i = 0; i < saveUnits.Length && i < enableButtons.Count; i++)
            {
                SaveUnit su = saveUnits[i];

                // An empty slot is passed over, and its listed button keeps whatever active state
                // it had.
                if (su.id == -1)
                {
                    continue;
                }

                GameObject shipButton = (GameObject)enableButtons[i];
                shipButton.SetActive(true);

                // If no id matches, the first entry of each table is used.
                NameData name = GameDataManager.nameTable[0];
                UnitData unit = GameDataManager.unitTable[0];

                for (int j = 0; j < GameDataManager.nameTable.Length; j++) {
                    NameData nd = GameDataManager.nameTable[j];
                    if (su.unitNameId == nd.id) {
                        name = nd;
                        break;
                    }
                }
                for (int j = 0; j < GameDataManager.unitTable.Length; j++) {
                    UnitData ud = GameDataManager.unitTable[j];
                    if (su.unitId == ud.id) {
                        unit = ud;
                        break;
                    }
                }

                // The button needs img/button and Labels children, with class, name and star1 to
                // star3 under Labels; FindChild returns null for a missing name, and the access
                // after it then throws.
                GameObject btn = shipButton.transform.FindChild("img").FindChild("button").gameObject;
                GameObject labels = shipButton.transform.FindChild("Labels").gameObject;

                labels.transform.FindChild("class").GetComponent<UILabel>().text = unit.name_02;
                labels.transform.FindChild("name").GetComponent<UILabel>().text = name.nameName;

                // unit.id picks the large sprite and how many of the three stars use star_big_a,
                // with the rest using star_big_b. Ids 0, 3 and 6 get one, ids 1, 4 and 7 get two,
                // and ids 2, 5 and 8 get three. Any other id gets the same look as id 8.
                switch(unit.id) {
                    case 0:
                        btn.GetComponent<UISprite>().spriteName = "unit_battleship_L";
                        // normalSprite is set as well, so the button's idle state keeps the new
                        // sprite.
                        btn.GetComponent<UIButton>().normalSprite = "unit_battleship_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_b";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_b";
                        break;
                    case 1:
                        btn.GetComponent<UISprite>().spriteName = "unit_dnbattleship_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_dnbattleship_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_b";
                        break;
                    case 2:
                        btn.GetComponent<UISprite>().spriteName = "unit_superdnbattleship_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_superdnbattleship_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_a";
                        break;
                    case 3:
                        btn.GetComponent<UISprite>().spriteName = "unit_light_cruiser_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_light_cruiser_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_b";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_b";
                        break;
                    case 4:
                        btn.GetComponent<UISprite>().spriteName = "unit_heavy_cruiser_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_heavy_cruiser_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_b";
                        break;
                    case 5:
                        btn.GetComponent<UISprite>().spriteName = "unit_superheavy_cruiser_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_superheavy_cruiser_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_a";
                        break;
                    case 6:
                        btn.GetComponent<UISprite>().spriteName = "unit_light_destroyer_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_light_destroyer_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_b";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_b";
                        break;
                    case 7:
                        btn.GetComponent<UISprite>().spriteName = "unit_heavy_destroyer_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_heavy_destroyer_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_b";
                        break;
                    case 8:
                        btn.GetComponent<UISprite>().spriteName = "unit_superheavy_destroyer_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_superheavy_destroyer_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_a";
                        break;
                    default:
                        btn.GetComponent<UISprite>().spriteName = "unit_superheavy_destroyer_L";
                        btn.GetComponent<UIButton>().normalSprite = "unit_superheavy_destroyer_L";
                        labels.transform.FindChild("star1").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star2").GetComponent<UISprite>().spriteName = "star_big_a";
                        labels.transform.FindChild("star3").GetComponent<UISprite>().spriteName = "star_big_a";
                        break;
                }
            }
    }

    #region ボタンが押された

    //艦１が押された
    public void pushShipButton1()
    {
        // A press is ignored while cManager.buttonCount is above zero; setting it to 0.5 blocks
        // this handler and every other handler that checks it until the value is no longer
        // positive.
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;
        // Passes the button's position in shipButtons, not a save index; pushButton converts it.
        pushButton(0);
    }

    //艦２が押された
    public void pushShipButton2()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;
        // Same lockout as pushShipButton1, for position 1.
        pushButton(1);
    }

    //艦３が押された
    public void pushShipButton3()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;
        pushButton(2);
    }

    //艦４が押された
    public void pushShipButton4()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;
        pushButton(3);
    }

    //艦５が押された
    public void pushShipButton5()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;
        pushButton(4);
    }

    //艦のボタンが押された
    void pushButton(int buttonIndex)
    {
        // Plays the OK sound and the tap effect before the menus switch.
        SoundManager.Instance.runOkButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();

        // Counts the active buttons before buttonIndex, which depends on setShipButtons having set
        // them. With a count of 4, buttons 1 to 4 are active and button 0 is hidden; pressing
        // button 3 counts buttons 1 and 2, which gives save index 2, the slot that setShipButtons
        // showed on that button.
        int saveDataIndex = 0;
        for (int i = 0; i < shipButtons.Length && i < buttonIndex; i++)
        {
            if (shipButtons[i].activeSelf)
            {
                saveDataIndex++;
            }
        }
        // unitIndex is set before showEditShipMenu is called.
        EditShipMenuManager esmm = (EditShipMenuManager)GameObject.FindObjectOfType(typeof(EditShipMenuManager));
        esmm.unitIndex = saveDataIndex;

        // This menu is hidden before the edit menu is shown.
        cManager.hideShipMenu();
        cManager.showEditShipMenu();
    }

    #endregion

    //艦を作るボタンが押された時
    public void pushBuyButton()
    {
        SaveUnit[] saveUnits = GameDataManager.saveUnits;

        SoundManager.Instance.runOkButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();

        // The first slot with id -1 becomes the new ship's index, so new units fill the lowest
        // empty slot. If no slot is empty, only the sound and tap effect play and this menu stays
        // open.
        for (int i = 0;i < saveUnits.Length;i++)
        {
            if(saveUnits[i].id == -1)
            {
                NewShipMenuManager nmm = (NewShipMenuManager)GameObject.FindObjectOfType(typeof(NewShipMenuManager));
                nmm.unitIndex = i;

                cManager.hideShipMenu();
                cManager.showNewShipMenu();
                break;
            }
        }
    }
}
