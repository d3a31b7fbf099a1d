/*
 * Runs the upgrade dialog for one secret weapon, chosen by itemId. toActive shows the container
 * and dialog, calls setView and replays the dialog's scale tween. setView reads the weapon's
 * current level from the save data and looks up that level's row, plus the next row unless the
 * current one marks the maximum. It then fills in the cost, the level and the current and next
 * stats, and stores maxFlag, moneyFlag, needMoney and dialogTxt; pushButton uses these to pick a
 * dialog, and runUpdate uses them to charge and raise the level.
 */
using UnityEngine;

public class UpdateWeaponMenuManager : MonoBehaviour {

    public GameObject dialog;
    public GameObject container;
    public GameObject image;
    public GameObject weaponLv;
    public GameObject txt;
    public GameObject costTitle;
    public GameObject cost;
    public GameObject button;
    public GameObject buttonLabel;
    public GameObject alertLabel;
    public GameObject weaponCaption;
    public GameObject statusTitle1;
    public GameObject statusTitle2;
    public GameObject status1;
    public GameObject status2;
    public GameObject statusR1;
    public GameObject statusR2;

    private CustomizeSceneManager cManager;

    /// <summary>
    /// Set from outside: 0 bomb, 1 heal, 2 attack, 3 defence, 4 plane, matching the stock fields
    /// and tables that setView reads.
    /// </summary>
    public int itemId;
    /// <summary>
    /// Cost taken from the last setView; runUpdate subtracts it from money.
    /// </summary>
    private int needMoney;
    /// <summary>
    /// True when the current row's upgtgt is 0, meaning there is no next level.
    /// </summary>
    private bool maxFlag;
    /// <summary>
    /// True when the cost is above the money held; false at max level.
    /// </summary>
    private bool moneyFlag;
    private string dialogTxt;

    void Start()
    {
        // Both stay hidden until toActive.
        container.SetActive(false);
        dialog.SetActive(false);
        cManager = (CustomizeSceneManager)GameObject.FindObjectOfType(typeof(CustomizeSceneManager));
    }

    // Update is called once per frame
    void Update()
    {

    }

    //画面のアクティブ化
    public void toActive()
    {
        container.SetActive(true);
        dialog.SetActive(true);

        // setView runs before the tween restarts, so the dialog opens with the new contents.
        setView();
        //表示アニメーションを再スタート
        dialog.GetComponent<TweenScale>().ResetToBeginning();
        dialog.GetComponent<TweenScale>().PlayForward();
    }

    //非アクティブ化
    public void toInActive()
    {
        dialog.SetActive(false);
        container.SetActive(false);
    }

    //画面を設定
    void setView()
    {
        //取得データを取得
        SwData swData = GameDataManager.swTable[0];
        // If no entry's id equals itemId, swTable[0] is used.
        for (int i = 0; i < GameDataManager.swTable.Length; i++)
        {
            if (GameDataManager.swTable[i].id == itemId)
            {
                swData = GameDataManager.swTable[i];
                break;
            }
        }

        //倉庫データを探す
        int lv = 0;
        // lv is the stored level and is used as a row index; nLv is the row's upgtgt, 0 when there
        // is no next level; st1 and st2 are this level's values, and ns1 and ns2 are the next
        // level's.
        int cost = 0;
        int nLv = 0;
        float st1 = 0;
        float st2 = 0;
        float ns1 = 0;
        float ns2 = 0;

        weaponCaption.GetComponent<UILabel>().text = swData.swName;

        // An itemId outside 0 to 4 leaves every value at 0, which the code below then shows as max
        // level.
        switch (itemId)
        {
            case 0:
                // The stored level indexes the table directly, so it must be below the table's
                // length; a row whose upgtgt is not 0 needs a row at lv + 1.
                lv = GameDataManager.saveData.stockSecretWeaponBomb;
                
                SwBombData sbd = GameDataManager.swBombTable[lv];
                cost = sbd.upgcos;
                nLv = sbd.upgtgt;
                st1 = sbd.useCount;
                st2 = sbd.atk;

                if (nLv != 0)
                {
                    SwBombData sbd2 = GameDataManager.swBombTable[lv + 1];
                    ns1 = sbd2.useCount;
                    ns2 = sbd2.atk;
                }
                statusTitle2.GetComponent<UILabel>().text = "威力";

                break;
            case 1:
                lv = GameDataManager.saveData.stockSecretWeaponHeal;
                SwHealData shd = GameDataManager.swHealTable[lv];
                cost = shd.upgcos;
                nLv = shd.upgtgt;
                st1 = shd.useCount;
                st2 = shd.heal;
                if (nLv != 0)
                {
                    SwHealData shd2 = GameDataManager.swHealTable[lv + 1];
                    ns1 = shd2.useCount;
                    ns2 = shd2.heal;
                }
                statusTitle2.GetComponent<UILabel>().text = "回復量";

                break;
            case 2:
                lv = GameDataManager.saveData.stockSecretWeaponAtk;
                SwAtkUpData saud = GameDataManager.swAtkTable[lv];
                cost = saud.upgcos;
                nLv = saud.upgtgt;
                st1 = saud.useCount;
                st2 = saud.time;
                if (nLv != 0)
                {
                    SwAtkUpData saud2 = GameDataManager.swAtkTable[lv + 1];
                    ns1 = saud2.useCount;
                    ns2 = saud2.time;
                }
                statusTitle2.GetComponent<UILabel>().text = "効果時間";

                break;
            case 3:
                lv = GameDataManager.saveData.stockSecretWeaponDif;
                SwDifUpData sdud = GameDataManager.swDifTable[lv];
                cost = sdud.upgcos;
                nLv = sdud.upgtgt;
                st1 = sdud.useCount;
                st2 = sdud.time;
                if (nLv != 0)
                {
                    SwDifUpData sdud2 = GameDataManager.swDifTable[lv + 1];
                    ns1 = sdud2.useCount;
                    ns2 = sdud2.time;
                }
                statusTitle2.GetComponent<UILabel>().text = "効果時間";

                break;
            case 4:
                lv = GameDataManager.saveData.stockSecretWeaponPlane;
                SwPlaneData spd = GameDataManager.swPlaneTable[lv];
                cost = spd.upgcos;
                nLv = spd.upgtgt;
                st1 = spd.useCount;
                st2 = spd.unitLv;
                if (nLv != 0)
                {
                    SwPlaneData spd2 = GameDataManager.swPlaneTable[lv + 1];
                    ns1 = spd2.useCount;
                    ns2 = spd2.unitLv;
                }
                statusTitle2.GetComponent<UILabel>().text = "機体レベル";
                break;
        }

        //レベル関連の記載
        image.GetComponent<UISprite>().spriteName = swData.image + "_a";
        txt.GetComponent<UILabel>().text = swData.txt;

        // nLv of 0 means max: the cost is hidden, the alert shows, the level reads Max in red and
        // the button label is dimmed.
        if (nLv == 0)
        {
            maxFlag = true;
            moneyFlag = false;
            this.cost.SetActive(false);
            costTitle.SetActive(false);
            alertLabel.SetActive(true);
            weaponLv.GetComponent<UILabel>().text = "Max";
            weaponLv.GetComponent<UILabel>().color = Color.red;
            buttonLabel.GetComponent<UILabel>().color = new Color(0.84f, 0.5f, 0.5f);
        }
        else
        {
            maxFlag = false;
            this.cost.SetActive(true);
            costTitle.SetActive(true);
            alertLabel.SetActive(false);
            // Levels are stored from 0, so stored level 2 shows as Lv.3.
            weaponLv.GetComponent<UILabel>().text = "Lv." + (lv + 1);
            weaponLv.GetComponent<UILabel>().color = Color.white;

            // A cost above the money held sets moneyFlag and colours the cost red; money exactly
            // equal to the cost is enough.
            if (cost > GameDataManager.saveData.money)
            {
                moneyFlag = true;
                this.cost.GetComponent<UILabel>().text = "[ff0000]" + cost + "[-]G";
                buttonLabel.GetComponent<UILabel>().color = new Color(0.84f, 0.5f, 0.5f);
            }
            else
            {
                moneyFlag = false;
                this.cost.GetComponent<UILabel>().text = "[00ff00]" + cost + "[-]G";
                buttonLabel.GetComponent<UILabel>().color = Color.white;
            }
        }

        //ボタンの色設定
        foreach (UIButtonColor col in buttonLabel.transform.parent.GetComponents<UIButtonColor>())
        {
            // Setting the button colour's default and hover to the label's colour, then calling
            // UpdateColor(true), keeps the dimmed or white colour from being replaced when the
            // button changes state.
            if (col.tweenTarget == buttonLabel)
            {
                col.defaultColor = buttonLabel.GetComponent<UILabel>().color;
                col.hover = buttonLabel.GetComponent<UILabel>().color;
                col.UpdateColor(true);
            }
        }

        // Used by pushButton's shortfall message and runUpdate's charge; at max level it holds 0.
        needMoney = cost;

        //ステータスの記載
        status2.SetActive(true);
        statusR2.SetActive(true);
        statusTitle2.SetActive(true);

        // Items 2 and 3 show durations in seconds. Items 0 and 1 show the level numbers lv + 1 and
        // lv + 2 rather than st2. Item 4 shows the unit level plus 1, so 0 shows as 1. Items 2 to
        // 4 colour the next value green only when it is larger.
        switch (itemId)
        {
            case 2:
            case 3:
                status2.GetComponent<UILabel>().text = "[ffffff]" + st2 + "秒";
                if (st2 < ns2)
                {
                    statusR2.GetComponent<UILabel>().text = "[00ff00]" + ns2 + "[-]秒";
                }
                else
                {
                    statusR2.GetComponent<UILabel>().text = "[ffffff]" + ns2 + "[-]秒";
                }
                break;
            case 0:
            case 1:
                status2.GetComponent<UILabel>().text = "[ffffff]" + (lv + 1);
                statusR2.GetComponent<UILabel>().text = "[00ff00]" + (lv + 2) + "[-]";
                break;
            case 4:
                status2.GetComponent<UILabel>().text = "[ffffff]" + (st2 + 1.0f);
                if (st2 < ns2)
                {
                    statusR2.GetComponent<UILabel>().text = "[00ff00]" + (ns2 + 1.0f) + "[-]";
                }
                else
                {
                    statusR2.GetComponent<UILabel>().text = "[ffffff]" + (ns2 + 1.0f) + "[-]";
                }
                break;
            default:
                break;
        }

        status1.GetComponent<UILabel>().text = "" + st1+ "[ffffff]回[-]";
        // At max level there are no next values, so both right-hand labels are cleared,
        // overwriting what the switch above wrote.
        if (nLv != 0)
        {
            if (st1 < ns1)
            {
                statusR1.GetComponent<UILabel>().text = "[00ff00]" + ns1 + "[-]回";
            }
            else
            {
                statusR1.GetComponent<UILabel>().text = "[ffffff]" + ns1 + "[-]回";
            }
        }
        else
        {
            statusR1.GetComponent<UILabel>().text = string.Empty;
            statusR2.GetComponent<UILabel>().text = string.Empty;
        }


        // Built here so the confirmation shows the cost from this setView.
        dialogTxt = "[00ff00]" + needMoney + "[-]Gで強化します。\nよろしいですか？";
    }

    #region ボタンが押された

    //閉じるボタンが押された時
    public void pushCloseButton()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;

        SoundManager.Instance.runBackButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();
        cManager.hideUpdateWeaponMenu();
    }

    //強化するボタンが押された時
    public void pushButton()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;

        SoundManager.Instance.runOkButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();

        // Max level and too little money each open a one-button dialog; only when neither applies
        // does the confirmation dialog open, with id 8.
        if (maxFlag)
        {
            string message = "既にMaxレベルまで\n強化されています。\n\nこれ以上強化できません。";
            cManager.showDialog2(message, "OK", 8);
        }
        else if (moneyFlag)
        {
            // For example, a cost of 500 with 320 held shows 180 missing.
            string message = "所持金が[ff0000]" + (needMoney - GameDataManager.saveData.money) + "[-]G足りません\n\n所持金 [ff0000]" + GameDataManager.saveData.money + "[-]G\n強化費用 [ff0000]" + needMoney + "[-]G";
            cManager.showDialog2(message, "OK", 8);
        }
        else
        {
            cManager.showDialog(dialogTxt, "強化する", "やめる", 8);
        }
    }

    //更新処理を実行
    public void runUpdate()
    {
        // Raises the stored level for itemId by one.
        switch (itemId)
        {
            case 0:
                GameDataManager.saveData.stockSecretWeaponBomb += 1;
                break;
            case 1:
                GameDataManager.saveData.stockSecretWeaponHeal += 1;
                break;
            case 2:
                GameDataManager.saveData.stockSecretWeaponAtk += 1;
                break;
            case 3:
                GameDataManager.saveData.stockSecretWeaponDif += 1;
                break;
            case 4:
                GameDataManager.saveData.stockSecretWeaponPlane += 1;
                break;
        }

        // needMoney comes from the last setView, so the amount charged is the cost that was shown.
        GameDataManager.saveData.money -= needMoney;

        //セーブ
        GameDataManager.Save();

        cManager.soundUp();
        cManager.showKyoukaEffect();
        // This method does not call setView, so the shown cost, level and needMoney stay as they
        // were after the last setView until it runs again.
        cManager.setLabels();
    }

    #endregion
}
