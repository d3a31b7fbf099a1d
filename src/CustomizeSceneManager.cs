/*
 * Runs the customize scene. It loads the save data, parks every menu panel off screen, then slides
 * panels in one at a time while a tappable character shows paged messages from the info text
 * table. The integer currentMenu records which panel is in front: the show methods set it, and
 * pushBackButton and the Escape key in Update read it to choose the way back. All button handlers
 * share the buttonCount timer, which blocks another press for half a second, and they ignore input
 * while a fade runs. Two dialogs carry a flag that pushDialogOkButton turns into the matching menu
 * action and panel change.
 */
using System.Collections;
using System;
using UnityEngine;

public class CustomizeSceneManager : MonoBehaviour
{
    public GameObject bg1;
    public GameObject bg2;

    public GameObject girl;

    public GameObject moneyLabel;
    public GameObject kamameshiLabel;
    public GameObject manjuLabel;
    public GameObject darumaLabel;

    public GameObject messageBox;
    public GameObject messageLabel;
    public GameObject messageNameLabel;
    public GameObject messageButton;

    /// <summary>
    /// Entries of category 17, refilled on every setText call. tapGirl shows one of them at random
    /// instead of the paged message.
    /// </summary>
    InfoTxtData[] extraMessages;
    /// <summary>
    /// Holds the pages of the current message in table order. pageNo indexes the page on screen and
    /// is reset to 0 whenever a new message is set.
    /// </summary>
    public InfoTxtData[] messages;
    int pageNo;

    /// <summary>
    /// Index into extraMessages of the last one shown. The starting value -1 means none yet, so the
    /// first draw accepts any index.
    /// </summary>
    int currenNum = -1;

    /// <summary>
    /// Seconds until the face sprite goes back to its default after an extra message. Any value at
    /// or below zero means no countdown is running.
    /// </summary>
    float faceBackCount = -1;

    public GameObject StartMenu;
    public GameObject ShipMenu;
    public GameObject EditShipMenu;
    public GameObject RemodelMenu;
    public GameObject NewShipMenu;
    public GameObject NewShipBuyMenu;
    public GameObject SecretWeaponMenu;
    public GameObject UpdateWeaponMenu;

    /// <summary>
    /// Which panel is in front. It is 0 before the start menu first appears, then 1 start, 2 ship,
    /// 3 edit ship, 4 remodel, 6 new ship, 7 secret weapon, 8 update weapon and 9 new ship buy, as
    /// set by the show and hide methods below.
    /// </summary>
    public int currentMenu = 0;

    /// <summary>
    /// Starts true. showGirlAndMessage plays the girlAndMessage tween backward and clears the flag,
    /// and hideGirlAndMessage plays it forward and sets it, so each call acts only when the flag is
    /// in the opposite state.
    /// </summary>
    public bool isGirlAndMessageShown = true;
    public GameObject girlAndMessage;

    public GameObject Dialog;
    public GameObject dialogLabel;
    public GameObject dialogokButtonLabel;
    public GameObject dialognoButtonLabel;

    public GameObject Dialog2;
    public GameObject dialog2Label;
    public GameObject dialog2okButtonLabel;

    public GameObject effectPanel;
    public GameObject customEffect;
    public GameObject kyoukaEffect;
    public GameObject kaisouEffect;

    /// <summary>
    /// Flags passed to showDialog and showDialog2 and read by their OK handlers to choose the
    /// action.
    /// </summary>
    int dialogFlag = 0;
    int dialog2Flag = 0;

    public GameObject GetItemCaptionPanelDaruma;
    public GameObject GetItemCaptionPanelKamameshi;
    public GameObject GetItemCaptionPanelManju;

    /// <summary>
    /// Debounce timer in seconds. Every button handler returns early while it is above zero and
    /// sets it to 0.5 when it accepts a press, and Update counts it down.
    /// </summary>
    public float buttonCount = 0.0f;

    /// <summary>
    /// Horizontal distance used to park panels off screen. setViews sets it to 1536 before using
    /// it.
    /// </summary>
    public float baseWidth = 1536;

    void Start()
    {
        GameDataManager.Log("CustomizeScene");

        // Save data must be loaded before anything below reads customizeFlag, money or the stock
        // counts.
        GameDataManager.getSaveData();

        GameDataManager.mainMenuNum = 0;
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_gunma_00");

        // The girl stays untappable until setText or pushMessageWindow reaches a single or last
        // page and turns her collider on.
        girl.GetComponent<BoxCollider>().enabled = false;
        setViews();

        int category;

        // While customizeFlag is 0, the start menu is held back and category 7 text is shown;
        // pushMessageWindow sets the flag and shows the menu when the last page is reached.
        // Otherwise the start menu appears at once with category 8 text.
        if (GameDataManager.saveData.customizeFlag == 0)
        {
            category = 7;
        }
        else
        {
            category = 8;
            showStartMenu();
        }
        setText(category);

        showAdd();
    }

    void setViews()
    {
        baseWidth = 1536;

        // Every panel is switched on first because FindObjectsOfType only returns components on
        // active objects, so tweens on inactive panels would keep their old endpoints.
        StartMenu.SetActive(true);
        ShipMenu.SetActive(true);
        EditShipMenu.SetActive(true);
        RemodelMenu.SetActive(true);
        NewShipMenu.SetActive(true);
        NewShipBuyMenu.SetActive(true);
        SecretWeaponMenu.SetActive(true);
        UpdateWeaponMenu.SetActive(true);

        // Tags choose which tween endpoint points off screen. Menu panels slide in from x = 1536,
        // MenuLeft panels exit to x = -1536, and MenuBottom panels rise from y = -2048.
        TweenPosition[] tweens = FindObjectsOfType<TweenPosition>();

        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].gameObject.tag == "Menu")
            {
                tweens[i].from.x = baseWidth;
            }
            if (tweens[i].gameObject.tag == "MenuLeft")
            {
                tweens[i].to.x = -baseWidth;
            }
            if (tweens[i].gameObject.tag == "MenuBottom")
            {
                tweens[i].from.y = -2048;
            }
        }

        // Panels start at their tween start points, so they stay out of view until a show method
        // plays the tween. The ship menu is parked below the screen rather than to the right.
        StartMenu.transform.localPosition = new Vector3(baseWidth, StartMenu.transform.localPosition.y, 0);
        ShipMenu.transform.localPosition = new Vector3(0, -2048, 0);
        EditShipMenu.transform.localPosition = new Vector3(baseWidth, EditShipMenu.transform.localPosition.y, 0);
        NewShipMenu.transform.localPosition = new Vector3(baseWidth, NewShipMenu.transform.localPosition.y, 0);
        SecretWeaponMenu.transform.localPosition = new Vector3(baseWidth, SecretWeaponMenu.transform.localPosition.y, 0);
        Dialog.SetActive(false);

        setLabels();
    }

    public void setLabels()
    {
        // Money is shown as the plain integer followed by G; for example, 1500 becomes "1500 G".
        moneyLabel.GetComponent<UILabel>().text = "" + GameDataManager.saveData.money + " G";

        int kamameshiNum = GameDataManager.saveData.stockKamameshi;
        int manjuNum = GameDataManager.saveData.stockYakimanju;
        int darumaNum = GameDataManager.saveData.stockDaruma;

        // Negative stock counts are shown as 0. Only the local copies are clamped, and the save
        // data is left as it is.
        if (manjuNum < 0)
        {
            manjuNum = 0;
        }
        if (darumaNum < 0)
        {
            darumaNum = 0;
        }
        if (kamameshiNum < 0)
        {
            kamameshiNum = 0;
        }

        // A count of 3 or more turns its label green; anything lower turns it white.
        if (kamameshiNum >= 3)
        {
            kamameshiLabel.GetComponent<UILabel>().color = Color.green;
        }
        else
        {
            kamameshiLabel.GetComponent<UILabel>().color = Color.white;
        }

        if (manjuNum >= 3)
        {
            manjuLabel.GetComponent<UILabel>().color = Color.green;
        }
        else
        {
            manjuLabel.GetComponent<UILabel>().color = Color.white;
        }

        if (darumaNum >= 3)
        {
            darumaLabel.GetComponent<UILabel>().color = Color.green;
        }
        else
        {
            darumaLabel.GetComponent<UILabel>().color = Color.white;
        }

        // D2 pads to at least two digits: 5 shows as 05, 0 as 00, and 123 stays 123.
        kamameshiLabel.GetComponent<UILabel>().text = String.Format("{0:D2}", kamameshiNum);
        manjuLabel.GetComponent<UILabel>().text = String.Format("{0:D2}", manjuNum);
        darumaLabel.GetComponent<UILabel>().text = String.Format("{0:D2}", darumaNum);
    }

    /// <summary>
    /// Groups the info table entries of the given category into messages by txtNum, picks one group
    /// at random and shows its first page, then reloads extraMessages. The category must have at
    /// least one entry, because the random index is drawn from the group count.
    /// </summary>
    public void setText(int category)
    {
        ArrayList groupList = new ArrayList();
        InfoTxtData[] data = GameDataManager.infoTxtTable;

        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].category == category)
            {
                int n = data[i].txtNum;
                ArrayList pageList = new ArrayList();
                // Collects every later entry with the same txtNum, whatever its category, and
                // moves i to the last match so the outer loop resumes after the group. For
                // example, entries 4, 5 and 6 with txtNum 2 in category 8 form one three-page
                // group, and the next group search starts at index 7.
                for (int j = i; j < data.Length; j++)
                {
                    if (data[j].txtNum == n)
                    {
                        pageList.Add(data[j]);
                        i = j;
                    }
                }
                groupList.Add(pageList);
            }
        }

        ArrayList textList = (ArrayList)groupList[UnityEngine.Random.Range(0, groupList.Count)];

        messages = (InfoTxtData[])textList.ToArray(typeof(InfoTxtData));

        pageNo = 0;
        messageNameLabel.GetComponent<UILabel>().text = messages[pageNo].txtName;
        messageLabel.GetComponent<UILabel>().text = messages[pageNo].message;

        // A single page ends the message at once: the next-page marker is hidden, the box stops
        // taking taps, and the girl becomes tappable for extra messages.
        if (messages.Length == 1)
        {
            messageButton.GetComponent<TweenAlpha>().enabled = false;
            messageButton.GetComponent<UISprite>().alpha = 0;
            messageBox.GetComponent<BoxCollider>().enabled = false;
            girl.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            // A message of several pages takes taps again, as a finished one left them off.
            messageButton.GetComponent<TweenAlpha>().enabled = true;
            messageBox.GetComponent<BoxCollider>().enabled = true;
        }

        // The cg field names the face sprite that goes with the page.
        girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = messages[pageNo].cg;

        ArrayList extraList = new ArrayList();

        // Category 17 entries are gathered from the whole table on each call, and the result
        // replaces the previous array.
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].category == 17)
            {
                extraList.Add(data[i]);
            }
        }

        extraMessages = (InfoTxtData[])extraList.ToArray(typeof(InfoTxtData));
    }

    /// <summary>
    /// Puts the given text in the message label without touching the name label, face or colliders.
    /// pageNo is reset and the marker hidden, but messages keeps its old pages.
    /// </summary>
    public void setUnitText(string txt)
    {
        pageNo = 0;
        messageButton.GetComponent<TweenAlpha>().enabled = false;
        messageButton.GetComponent<UISprite>().alpha = 0;

        messageLabel.GetComponent<UILabel>().text = txt;
    }

    public void tapGirl()
    {
        // Extra messages are offered only while the start menu is in front.
        if (currentMenu != 1)
        {
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
        FindObjectOfType<TapParticle>().pushButton();

        showExtraMessage();
    }

    void showExtraMessage()
    {
        int n = currenNum;
        // Redraws until the index differs from the one shown last, so the same extra message never
        // appears twice in a row.
        while (n == currenNum)
        {
            n = UnityEngine.Random.Range(0, extraMessages.Length);
        }

        currenNum = n;

        messageNameLabel.GetComponent<UILabel>().text = extraMessages[currenNum].txtName;
        messageLabel.GetComponent<UILabel>().text = extraMessages[currenNum].message;

        girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = extraMessages[currenNum].cg;
        // Three seconds later, Update puts back the default face.
        faceBackCount = 3;
    }

    void Update()
    {
        // Clamping at zero keeps buttonCount from drifting negative, so each 0.5 second block
        // starts from a clean value.
        if (buttonCount > 0)
        {
            buttonCount -= Time.deltaTime;
        }
        else
        {
            buttonCount = 0;
        }

        // Escape closes the topmost layer first: the option panel, then each caption panel in
        // turn. Only when none of them is open does it act as the back button.
        if (Input.GetKeyUp(KeyCode.Escape) && !SingletonMonoBehaviour<FadeManager>.Instance.isFading)
        {
            OptionManager optionManager = FindObjectOfType<OptionManager>();
            if (optionManager.isOptionAppear)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
                optionManager.hideOption();
            }
            else if (GetItemCaptionPanelDaruma.activeSelf)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
                FindObjectOfType<TapParticle>().pushButton();
                GetItemCaptionPanelDaruma.SetActive(false);
            }
            else if (GetItemCaptionPanelKamameshi.activeSelf)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
                FindObjectOfType<TapParticle>().pushButton();
                GetItemCaptionPanelKamameshi.SetActive(false);
            }
            else if (GetItemCaptionPanelManju.activeSelf)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
                FindObjectOfType<TapParticle>().pushButton();
                GetItemCaptionPanelManju.SetActive(false);
            }
            else
            {
                GameDataManager.Log(currentMenu);
                pushBackButton();
            }
        }
        else if (faceBackCount > 0)
        {
            // This countdown runs only on frames where Escape was not handled, so a press delays
            // the face reset by one frame.
            faceBackCount -= Time.deltaTime;
            
            if (faceBackCount <= 0)
            {
                // The sprite is reset once, on crossing zero; faceBackCount then stays at or below
                // zero until the next extra message.
                girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = "chara02_01";
            }
        }
    }

    public void pushBackButton()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading)
        {
            return;
        }

        if (buttonCount > 0)
        {
            return;
        }
        buttonCount = 0.5f;
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        // An open dialog is closed before any menu change, in the order Dialog, Dialog2, then the
        // edit ship power up dialog, and the press ends there.
        if (Dialog.activeSelf)
        {
            deleteDialog();
            return;
        }
        else if (Dialog2.activeSelf)
        {
            deleteDialog2();
            return;
        }
        else if (EditShipMenu.GetComponent<EditShipMenuManager>().powerUpDialog.activeSelf)
        {
            EditShipMenu.GetComponent<EditShipMenuManager>().deleteDialog();
            return;
        }

        // Each case leaves the front panel. Cases 4, 8 and 9 rely on their hide methods to reset
        // currentMenu to 3, 7 and 6; the other cases set it through the show method they call.
        switch (currentMenu)
        {
            // From the start menu, or before it first appears, back leaves the scene and removes
            // the banner.
            case 0:
            case 1:
                SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("MainMenuScene", 0.25f);
                removeAdd();
                break;
            case 2:
                hideShipMenu();
                showStartMenu();
                // Returning to the start menu picks a fresh category 8 message.
                setText(8);
                break;
            case 3:
                hideEditShipMenu();
                showShiptMenu();
                break;
            case 4:
                hideRemodelMenu();
                break;
            case 5:
                break;
            case 6:
                hideNewShipMenu();
                showShiptMenu();
                break;
            case 7:
                hideSecretWeaponMenu();
                showStartMenu();
                setText(8);
                break;
            case 8:
                hideUpdateWeaponMenu();
                break;
            case 9:
                hideNewShipBuyMenu();
                break;
        }
    }

    /// <summary>
    /// Leaves for the main menu scene from any panel, with the same fade and debounce guards as the
    /// back button, and removes the banner.
    /// </summary>
    public void pushHobuButton()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading)
        {
            return;
        }

        if (buttonCount > 0)
        {
            return;
        }
        buttonCount = 0.5f;
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("MainMenuScene", 0.25f);

        removeAdd();

    }

    public void pushMessageWindow()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading)
        {
            return;
        }

        if (buttonCount > 0)
        {
            return;
        }
        // buttonCount is set before the page check, so a call on the last page still blocks other
        // buttons for half a second.
        buttonCount = 0.5f;
        // Advances only while a next page exists. For a three-page message, pageNo goes from 0 to
        // 1 to 2, and the branch below runs on reaching 2.
        if (pageNo + 1 < messages.Length)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
            FindObjectOfType<TapParticle>().pushButton();
            pageNo++;

            messageNameLabel.GetComponent<UILabel>().text = messages[pageNo].txtName;
            messageLabel.GetComponent<UILabel>().text = messages[pageNo].message;
            girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = messages[pageNo].cg;

            if (pageNo >= messages.Length - 1)
            {
                messageButton.GetComponent<TweenAlpha>().enabled = false;
                messageButton.GetComponent<UISprite>().alpha = 0;
                messageBox.GetComponent<BoxCollider>().enabled = false;
                girl.GetComponent<BoxCollider>().enabled = true;   

                // The first full read-through while customizeFlag is 0 sets it to 1 and saves at
                // once, so later visits open straight on the start menu, which is also shown now.
                if (GameDataManager.saveData.customizeFlag == 0)
                {
                    GameDataManager.saveData.customizeFlag = 1;
                    GameDataManager.Save();
                    showStartMenu();
                }
            }
        }
    }

    public void showStartMenu()
    {
        currentMenu = 1;
        // Resetting before playing makes the panel slide in from x = baseWidth each time, even
        // after hideStartMenu last ran the tween in reverse.
        StartMenu.GetComponent<TweenPosition>().ResetToBeginning();
        StartMenu.GetComponent<TweenPosition>().PlayForward();
        StartMenu.SetActive(true);
        StartMenu.GetComponent<StartMenuManager>().toActive();
        setLabels();
        showGirlAndMessage();
    }

    /// <summary>
    /// Reverses the tween to slide the panel out. currentMenu is left as it is, so callers follow
    /// up with a show method that sets it.
    /// </summary>
    public void hideStartMenu()
    {
        StartMenu.GetComponent<TweenPosition>().PlayReverse();
    }

    public void showShiptMenu()
    {
        currentMenu = 2;
        ShipMenu.SetActive(true);

        // The endpoints are set on every show because hideShipMenu rewrites them to 0 and 2048;
        // without this, the panel would replay the exit slide.
        ShipMenu.GetComponent<TweenPosition>().from.y = -2048;
        ShipMenu.GetComponent<TweenPosition>().to.y = 0;
        ShipMenu.GetComponent<TweenPosition>().ResetToBeginning();
        ShipMenu.GetComponent<TweenPosition>().PlayForward();

        ShipMenu.GetComponent<ShipMenuManager>().toActive();
        setLabels();
        hideGirlAndMessage();
    }

    /// <summary>
    /// Plays forward from y = 0 to 2048 instead of reversing, so the panel leaves at the top rather
    /// than dropping back down.
    /// </summary>
    public void hideShipMenu()
    {
		
        ShipMenu.GetComponent<TweenPosition>().from.y = 0;
        ShipMenu.GetComponent<TweenPosition>().to.y = 2048;
        ShipMenu.GetComponent<TweenPosition>().ResetToBeginning();
        ShipMenu.GetComponent<TweenPosition>().PlayForward();
        ShipMenu.GetComponent<ShipMenuManager>().toInactive();
    }

    public void showEditShipMenu()
    {
        currentMenu = 3;
        // Played without a reset, so the tween continues from wherever the reverse in
        // hideEditShipMenu left it.
        EditShipMenu.GetComponent<TweenPosition>().PlayForward();
        EditShipMenu.SetActive(true);
        EditShipMenu.GetComponent<EditShipMenuManager>().toActive();
        setLabels();
    }

    public void hideEditShipMenu()
    {
        EditShipMenu.GetComponent<TweenPosition>().PlayReverse();
    }

    public void showRemodelMenu()
    {
        // No tween is played here; hideRemodelMenu hands currentMenu back to 3.
        currentMenu = 4;
        RemodelMenu.GetComponent<RemodelMenuManager>().toActive();
        setLabels();
    }

    public void hideRemodelMenu()
    {
        currentMenu = 3;
        RemodelMenu.GetComponent<RemodelMenuManager>().toInActive();
    }

    public void showNewShipMenu()
    {
        currentMenu = 6;
        NewShipMenu.GetComponent<TweenPosition>().PlayForward();
        NewShipMenu.SetActive(true);
        NewShipMenu.GetComponent<NewShipMenuManager>().toActive();
        setLabels();
        showGirlAndMessage();
    }

    public void hideNewShipMenu()
    {
        NewShipMenu.GetComponent<TweenPosition>().PlayReverse();
    }

    public void showNewShipBuyMenu()
    {
        // hideNewShipBuyMenu restores currentMenu to 6.
        currentMenu = 9;
        NewShipBuyMenu.GetComponent<NewShipBuyMenuManager>().toActive();
        setLabels();
    }

    public void hideNewShipBuyMenu()
    {
        currentMenu = 6;
        NewShipBuyMenu.GetComponent<NewShipBuyMenuManager>().toInActive();
    }

    public void showSecretWeaponMenu()
    {
        currentMenu = 7;
        SecretWeaponMenu.GetComponent<TweenPosition>().PlayForward();
        SecretWeaponMenu.SetActive(true);
        SecretWeaponMenu.GetComponent<SecretWeaponMenuManager>().toActive();
        setLabels();
        showGirlAndMessage();
    }

    public void hideSecretWeaponMenu()
    {
        SecretWeaponMenu.GetComponent<TweenPosition>().PlayReverse();
    }

    public void showUpdateWeaponMenu()
    {
        // hideUpdateWeaponMenu restores currentMenu to 7.
        currentMenu = 8;
        UpdateWeaponMenu.GetComponent<UpdateWeaponMenuManager>().toActive();
        setLabels();
    }

    public void hideUpdateWeaponMenu()
    {
        currentMenu = 7;
        UpdateWeaponMenu.GetComponent<UpdateWeaponMenuManager>().toInActive();
    }

    public void showGirlAndMessage()
    {
        if (isGirlAndMessageShown)
        {
            girlAndMessage.GetComponent<TweenPosition>().PlayReverse();
            isGirlAndMessageShown = false;
        }
    }

    public void hideGirlAndMessage()
    {
        if (!isGirlAndMessageShown)
        {
            girlAndMessage.GetComponent<TweenPosition>().PlayForward();
            isGirlAndMessageShown = true;
        }
    }

    /// <summary>
    /// flag selects the action that pushDialogOkButton runs; values it does not handle only close
    /// the dialog.
    /// </summary>
    public void showDialog(string txt, string okTxt, string noTxt, int flag)
    {
        dialogLabel.GetComponent<UILabel>().text = txt;
        dialogokButtonLabel.GetComponent<UILabel>().text = okTxt;
        dialognoButtonLabel.GetComponent<UILabel>().text = noTxt;

        dialogFlag = flag;

        // Scale starts at zero before activation so the dialog does not show at full size for a
        // frame before the scale tween grows it.
        Dialog.transform.localScale = new Vector3(0, 0, 0);
        Dialog.SetActive(true);

        Dialog.GetComponent<TweenScale>().ResetToBeginning();
        Dialog.GetComponent<TweenScale>().PlayForward();
    }

    public void deleteDialog()
    {
        Dialog.SetActive(false);
    }

    public void pushDialogOkButton()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading)
        {
            return;
        }

        if (buttonCount > 0)
        {
            return;
        }
        buttonCount = 0.5f;
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        // Each flag runs the matching panel's action and then moves the panels. Flag 3 calls
        // runSell and returns from edit ship to the ship panel, 4 calls runRemodel and returns to
        // edit ship, 6 and 9 call runNewship and return to the ship panel, and 8 calls runUpdate
        // and returns to secret weapon.
        switch (dialogFlag)
        {
            case 3:
                EditShipMenu.GetComponent<EditShipMenuManager>().runSell();
                hideEditShipMenu();
                showShiptMenu();
                break;
            case 4:
                RemodelMenu.GetComponent<RemodelMenuManager>().runRemodel();
                hideRemodelMenu();
                showEditShipMenu();
                break;
            case 5:
                break;
            case 6:
                NewShipMenu.GetComponent<NewShipMenuManager>().runNewship();
                hideNewShipMenu();
                showShiptMenu();
                break;
            case 8:
                UpdateWeaponMenu.GetComponent<UpdateWeaponMenuManager>().runUpdate();
                hideUpdateWeaponMenu();
                showSecretWeaponMenu();
                break;
            case 9:
                // Both new ship panels are closed. hideNewShipBuyMenu sets currentMenu to 6, and
                // showShiptMenu then overwrites it with 2.
                NewShipBuyMenu.GetComponent<NewShipBuyMenuManager>().runNewship();
                hideNewShipMenu();
                hideNewShipBuyMenu();
                showShiptMenu();
                break;
        }

        // The dialog closes after the action, whatever the flag.
        deleteDialog();
    }

    public void pushDialogNoButton()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading)
        {
            return;
        }

        if (buttonCount > 0)
        {
            return;
        }
        buttonCount = 0.5f;
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        // No flag has an action here, so every case only closes the dialog.
        switch (dialogFlag)
        {
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 8:
                break;
        }
        deleteDialog();
    }

    /// <summary>
    /// A one-button form of showDialog with the same zero-scale start. Its OK handler runs nothing
    /// for any flag and only closes it.
    /// </summary>
    public void showDialog2(string txt, string okTxt, int flag)
    {
        dialog2Label.GetComponent<UILabel>().text = txt;
        dialog2okButtonLabel.GetComponent<UILabel>().text = okTxt;

        dialog2Flag = flag;

        Dialog2.transform.localScale = new Vector3(0, 0, 0);
        Dialog2.SetActive(true);

        Dialog2.GetComponent<TweenScale>().ResetToBeginning();
        Dialog2.GetComponent<TweenScale>().PlayForward();
    }

    public void deleteDialog2()
    {
        Dialog2.SetActive(false);
    }

    public void pushDialog2OkButton()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading)
        {
            return;
        }

        if (buttonCount > 0)
        {
            return;
        }
        buttonCount = 0.5f;
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        switch (dialog2Flag)
        {
            case 6:
                break;
        }

        deleteDialog2();
    }

    public void soundMoney()
    {
        // audio is the AudioSource on this object; PlayOneShot lets the clip overlap sounds that
        // are already playing.
        audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.resultAudioClip);
    }

    public void soundUp()
    {
        audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.effectAudioClip);
    }

    public void showCustomEffect()
    {
        // The clone takes the prefab's name, so it lacks the (Clone) suffix that Instantiate adds.
        GameObject effect = (GameObject)Instantiate(customEffect);
        effect.name = customEffect.name;

        // Setting parent keeps the world transform, so the local position and scale are copied
        // from the prefab afterward to place the effect inside effectPanel as authored.
        effect.transform.parent = effectPanel.transform;
        effect.transform.localPosition = customEffect.transform.localPosition;
        effect.transform.localScale = customEffect.transform.localScale;
    }

    public void showKaisouEffect()
    {
        // Same steps as showCustomEffect, using the kaisouEffect prefab.
        GameObject effect = (GameObject)Instantiate(kaisouEffect);
        effect.name = kaisouEffect.name;

        effect.transform.parent = effectPanel.transform;
        effect.transform.localPosition = kaisouEffect.transform.localPosition;
        effect.transform.localScale = kaisouEffect.transform.localScale;
    }

    public void showKyoukaEffect()
    {
        // Same steps as showCustomEffect, using the kyoukaEffect prefab.
        GameObject effect = (GameObject)Instantiate(kyoukaEffect);
        effect.name = kyoukaEffect.name;

        effect.transform.parent = effectPanel.transform;
        effect.transform.localPosition = kyoukaEffect.transform.localPosition;
        effect.transform.localScale = kyoukaEffect.transform.localScale;
    }

    void showAdd()
    {
        // Called from Start; removeAdd undoes it before each scene change this class makes.
        OmoteManager.ShowBanner();
    }

    void removeAdd()
    {
        OmoteManager.RemoveAds();
    }
}
