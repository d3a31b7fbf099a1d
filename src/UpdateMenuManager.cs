/*
 * Shows one saved ship and spends stocked items to raise its attack, defence or speed. toActive
 * calls setView, which looks up the ship's name and unit data for unitIndex, draws three rows of
 * eight stars and picks which item to spend. A plus button then stores the chosen stat in
 * targetPara and opens a confirmation dialog, and runUpdate applies the stat, takes the items,
 * saves and calls setView again. unitIndex must hold a valid save slot before toActive runs.
 */
using UnityEngine;

public class UpdateMenuManager : MonoBehaviour {

    public GameObject classLabel;
    public GameObject nameLabel;
    public GameObject shipImage;

    public GameObject plusButton1;
    public GameObject plusButton2;
    public GameObject plusButton3;

    public GameObject parameter1;
    public GameObject parameter2;
    public GameObject parameter3;

    public GameObject[] items;

    /// <summary>
    /// Index into GameDataManager.saveUnits; it is set from outside and not checked against the
    /// array's length.
    /// </summary>
    public int unitIndex;

    /// <summary>
    /// Kept from the last setView; if no table entry matches, the value from an earlier call
    /// remains.
    /// </summary>
    private NameData nameData;
    private UnitData unitData;
    /// <summary>
    /// -1 means no item has 3 or more in stock; 0, 1 and 2 pick kamameshi, yakimanju and daruma.
    /// setView sets it before any plus button can use it.
    /// </summary>
    private int itemFlag = 0;
    /// <summary>
    /// Stat chosen in pushUpdateButton and applied in runUpdate: 0 is attack, 1 is defence, 2 is
    /// speed.
    /// </summary>
    private int targetPara = 0;
    private string txt;

    private CustomizeSceneManager cManager;

	// Use this for initialization
	void Start () {
        cManager = (CustomizeSceneManager)GameObject.FindObjectOfType(typeof(CustomizeSceneManager));
        transform.localPosition = new Vector3(cManager.baseWidth, 0, -1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //表示
    public void toActive()
    {
        setView();
        cManager.setText(11);
    }

    //表示画面のセットアップ
    void setView()
    {
        SaveUnit saveUnit = GameDataManager.saveUnits[unitIndex];
        for (int i = 0; i < GameDataManager.nameTable.Length; i++)
        {
            NameData nd = GameDataManager.nameTable[i];
            if (saveUnit.unitNameId == nd.id)
            {
                nameData = nd;
                break;
            }
        }
        for (int i = 0; i < GameDataManager.unitTable.Length; i++)
        {
            UnitData ud = GameDataManager.unitTable[i];
            if (saveUnit.unitId == ud.id){
                unitData = ud;
                break;
            }
        }

        nameLabel.GetComponent<UILabel>().text = nameData.nameName;
        classLabel.GetComponent<UILabel>().text = unitData.unitname;
        // The small image uses the unit's image name with _s added.
        shipImage.GetComponent<UISprite>().spriteName = unitData.image + "_s";

        // One star equals 6 points of attack or defence, and 1 point of speed. Example: base
        // attack 24 plus 12 upgrades gives atk = 6, so 6 of the 8 stars are filled. 24 / 6 = 4 of
        // them are yellow as base, and 2 are orange as upgrades.
        float atk = (unitData.attack+saveUnit.atk)/6f;
        float dif = (unitData.deffence+saveUnit.dif)/6f;
        // Speed is not divided, so each point is one star.
        float spd = (unitData.speed + saveUnit.spd);
        for (int i = 0; i < 8; i++)
        {
            UISprite atkSprite = parameter1.transform.FindChild("star" + i).GetComponent<UISprite>();
            UISprite difSprite = parameter2.transform.FindChild("star" + i).GetComponent<UISprite>();
            UISprite spdSprite = parameter3.transform.FindChild("star" + i).GetComponent<UISprite>();

            // Compared as floats, so a partial value fills the next star: atk = 4.5 lights stars 0
            // to 4.
            if (i < atk)
            {
                atkSprite.spriteName = "star_a";
                // Once the total passes 8 stars, every filled star turns light blue. For example,
                // base attack 30 plus 24 gives 54 / 6 = 9, so all 8 stars are blue.
                if (atk > 8.0f)
                {
                    atkSprite.color = new Color(0.53f,0.81f,0.98f);
                }
                else if (i < unitData.attack / 6.0f)
                {
                    atkSprite.color = new Color(1.0f, 1.0f, 0);
                }
                else
                {
                    atkSprite.color = new Color(1.0f, 0.3f, 0);
                }
            }
            else
            {
                // Unfilled stars use star_b and are set back to white, because the same sprites
                // are reused on every setView.
                atkSprite.spriteName = "star_b";
                atkSprite.color = new Color(1.0f, 1.0f, 1.0f);
            }

            if (i < dif)
            {
                difSprite.spriteName = "star_a";
                if (dif > 8.0f)
                {
                    difSprite.color = new Color(0.53f, 0.81f, 0.98f);
                }
                else if (i < unitData.deffence / 6.0f)
                {
                    difSprite.color = new Color(1.0f, 1.0f, 0);
                }
                else
                {
                    difSprite.color = new Color(1.0f, 0.3f, 0);
                }
            }
            else
            {
                difSprite.spriteName = "star_b";
                difSprite.color = new Color(1.0f, 1.0f, 1.0f);
            }

            // Speed follows the same rules, with unitData.speed as its base and no division by 6.
            if (i < spd)
            {
                spdSprite.spriteName = "star_a";
                if (spd > 8.0f)
                {
                    spdSprite.color = new Color(0.53f, 0.81f, 0.98f);
                }
                else if (i < unitData.speed)
                {
                    spdSprite.color = new Color(1.0f, 1.0f, 0);
                }
                else
                {
                    spdSprite.color = new Color(1.0f, 0.3f, 0);
                }
            }
            else
            {
                spdSprite.spriteName = "star_b";
                spdSprite.color = new Color(1.0f, 1.0f, 1.0f);
            }
        }

        int kamameshi = GameDataManager.saveData.stockKamameshi;
        int daruma = GameDataManager.saveData.stockDaruma;
        int yakimanju = GameDataManager.saveData.stockYakimanju;

        // Spends kamameshi first, then yakimanju, then daruma. It needs at least 3 of the chosen
        // item. If none reaches 3, itemFlag is -1 and pushUpdateButton offers no upgrade.
        string imageName = "engidaruma";
        itemFlag = -1;
        if (kamameshi >= 3)
        {
            itemFlag = 0;
            imageName = "kamameshi";
        }
        else if (yakimanju >= 3)
        {
            itemFlag = 1;
            imageName = "yakimanju";
        }
        else if (daruma >= 3)
        {
            itemFlag = 2;
            imageName = "engidaruma";
        }
        // Every item icon shows the chosen item; when none qualifies, imageName stays engidaruma.
        for (int i = 0;i < items.Length;i++)
        {
            items[i].GetComponent<UISprite>().spriteName = imageName;
        }
    }

    #region ボタンが押された

    //火力にプラスボタンが押された時
    public void pushAtkButton()
    {
        // Same lockout as the other menus: a press counts only when buttonCount is not above zero.
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;

        SoundManager.Instance.runOkButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();

        // 0 selects attack; pushDifButton passes 1 and pushSpdButton passes 2.
        pushUpdateButton(0);
    }

    //装甲にプラスボタンが押された時
    public void pushDifButton()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;

        SoundManager.Instance.runOkButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();

        pushUpdateButton(1);
    }

    //速力にプラスボタンが押された時
    public void pushSpdButton()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;

        SoundManager.Instance.runOkButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();

        pushUpdateButton(2);
    }

    //修正ボタンが押された
    private void pushUpdateButton(int index)
    {
        // With no item at 3 or more, a press only plays the sound and effect, and no dialog opens.
        if (itemFlag == -1)
        {
            return;
        }
        // An index outside 0 to 2 leaves paramName empty, and the dialog still opens.
        string paramName = string.Empty;
        targetPara = index;
        switch (index)
        {
            case 0:
                paramName = "火力";
                break;
            case 1:
                paramName = "装甲";
                break;
            case 2:
                paramName = "速射";
                break;
        }
        // [00ff00] and [-] are colour tags in the label text; the message is kept in txt.
        txt = "[00ff00]" + unitData.unitname + "「" + nameData.nameName + "」[-]の\n[00ff00]" + paramName + "[-]を強化します。";
        // targetPara is already stored when the dialog opens, and runUpdate applies whatever it
        // holds.
        cManager.showDialog(txt, "強化する", "やめる", 5);
    }

    //更新実行
    public void runUpdate()
    {
        switch (targetPara)
        {
            case 0:
                // +6 attack or defence adds one star, and +1 speed adds one star.
                GameDataManager.saveUnits[unitIndex].atk += 6;
                break;
            case 1:
                GameDataManager.saveUnits[unitIndex].dif += 6;
                break;
            case 2:
                GameDataManager.saveUnits[unitIndex].spd+=1;
                break;
        }

        // Takes exactly 3 from the item chosen in setView, which held at least 3 then; setView
        // runs again after each upgrade.
        switch (itemFlag)
        {
            case 0:
                GameDataManager.saveData.stockKamameshi -= 3;
                break;
            case 1:
                GameDataManager.saveData.stockYakimanju -= 3;
                break;
            case 2:
                GameDataManager.saveData.stockDaruma -= 3;
                break;
        }

        //セーブ
        GameDataManager.Save();

        cManager.soundUp();
        cManager.showKyoukaEffect();
        // The stars and the item to spend next follow the new stat and stock.
        setView();
    }

    #endregion
}
