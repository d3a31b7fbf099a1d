/*
 * Runs the title screen. Start restores save data, plays the title BGM, then either registers a
 * new user with the server or shows the stored id and ads, and finally calls setViews. setViews
 * builds a starting save on first launch and picks one notification from the GameDataManager clear
 * and ending flags. Update maps Escape to closing whichever dialog is on top. The button handlers
 * share a pattern: return while FadeManager.Instance.isFading is set, then play a sound and a tap
 * particle before acting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Title画面用ManagerScript.
/// </summary>
public class TitleSceneManager : MonoBehaviour {

    public GameObject bg1;
    public GameObject bg2;

    public GameObject exitDialog;
    public GameObject startButtonLabel;
    public GameObject userIdLabel;
    public GameObject versionLabel;
    /// <summary>
    /// Set when the exit dialog opens, so Escape does not reopen it; only pushExitNoButton clears
    /// it.
    /// </summary>
    bool isExitDialog;

    public GameObject loading;

    public GameObject notifDialog;
    public GameObject notifLabel;

    public GameObject googleSignInButton;

    public GameObject debugs;

    /// <summary>
    /// Notification texts that setViews chooses between.
    /// </summary>
    static readonly string OPEN_NEW_STAGE = "新たな攻略拠点が\n追加されました！";
    static readonly string COMPLETE_STAGE = "すべての攻略拠点を\nコンプリートしました！";
    static readonly string AFTER_CLEAR = "新たな攻略拠点に挑むため\nコンプリートを目指そう！";

	// Use this for initialization
    private void Start() {
        GameDataManager.Log("TitleScene");

        debugs.SetActive(false);

		//プレイデータを復元
        GameDataManager.getSaveData();

        //タイトルBGM
        SoundManager.Instance.PlayBGM("bgm_gunma_02");

		//ゲーム開始初期化（ネット通信）
        initializeGame();

		GameDataManager.mainMenuNum = 0;

        // Must run after getSaveData, because it reads saveData.progress and the flags restored
        // there.
        setViews();
	}

    private void setViews() {
        exitDialog.SetActive(false);
        notifDialog.SetActive(false);

        // Progress 0 means no save exists yet. setStartData already saves, so the following Save
        // writes a second time.
        if (GameDataManager.saveData.progress == 0) {
            setStartData();
            GameDataManager.Save();
        }

        // allClearFlag takes precedence over endingFlag and is cleared once shown, so its message
        // appears only once. endingFlag shows AFTER_CLEAR only while progress is at most 120, and
        // is cleared afterwards whichever branch ran.
        if(GameDataManager.allClearFlag) {
            // Below 5 another clear-table row is still to come; at 5 every row is used and
            // everything is complete.
            if (GameDataManager.saveData.clearCount < 5) {
                showNotifDialog(OPEN_NEW_STAGE);
            } else {
                showNotifDialog(COMPLETE_STAGE);
            }
            GameDataManager.allClearFlag = false;
        }else if (GameDataManager.endingFlag && GameDataManager.saveData.progress <= 120) {
            showNotifDialog(AFTER_CLEAR);
        }

        GameDataManager.endingFlag = false;

        // The Google Play sign-in button is shown only while the local user is not authenticated.
        if (!Social.localUser.authenticated) {
            googleSignInButton.SetActive(true);
        } else {
            googleSignInButton.SetActive(false);
        }

    }

	private void Update() {
        // Escape is ignored during fades. Priority: the loading overlay blocks everything, then
        // the notification dialog closes, then the Hikitugi dialog closes, otherwise the exit
        // dialog opens. Escape never closes the exit dialog.
        if (Input.GetKeyUp(KeyCode.Escape) && !FadeManager.Instance.isFading) {

            if (loading.activeSelf) {
                return;
            }

            if (notifDialog.activeSelf) {
                SoundManager.Instance.runBackButtonSE();
                hideNotifDialog();
            } else {
                HikitugiManager hikitugiManager = FindObjectOfType<HikitugiManager>();
                if (hikitugiManager.isHikitsugiShown) {
                    SoundManager.Instance.runBackButtonSE();
                    hikitugiManager.hideHikitugiDialog();
                } else if (!isExitDialog) {
                    SoundManager.Instance.runBackButtonSE(); 
                    exitDialog.SetActive(true);
                    isExitDialog = true;
                }
            }
        }
	}


	/// <summary>
	/// Starts the Game.
	/// </summary>
    public void pushStartButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }

        SoundManager.Instance.runGunmaButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        // Progress below 5 leads to OkotowariScene, any other value to MainMenuScene, both with a
        // 1.5 second fade.
        if (GameDataManager.saveData.progress < 5) {
            FadeManager.Instance.LoadLevel("OkotowariScene", 1.5f);
        } else { 
            FadeManager.Instance.LoadLevel("MainMenuScene", 1.5f);
        }

        // Ads are removed as the scene starts to leave.
        removeAdd();
	}

	/// <summary>
	/// 終了ダイアログを開く
	/// </summary>
    public void pushExitButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        exitDialog.SetActive(true);
        isExitDialog = true;
    }

    public void pushExitYesButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        // Marking a fade in progress makes every handler and Escape ignore input during the one
        // second before exitApp quits.
        FadeManager.Instance.isFading = true;

        // Invoke looks the method up by name, so renaming exitApp silently breaks quitting.
        Invoke("exitApp", 1f);
    }

    void exitApp() {
        Application.Quit();
    }

    public void pushExitNoButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        SoundManager.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        exitDialog.SetActive(false);
        isExitDialog = false;
    }

    /// <summary>
    /// Replaces GameDataManager.saveData with a fresh save of 500 money and zero stocks, sets three
    /// units plus two empty slots, creates 20 starless stages, then saves.
    /// </summary>
    void setStartData() {
        SaveData data = new SaveData();
        data.progress = (int)ProgressPhase.StageSetSelect;
        data.money = 500;
        data.stockDaruma = 0;
        data.stockKamameshi = 0;
        data.stockYakimanju = 0;
        data.customizeFlag = 0;
        data.stockSecretWeaponBomb = 0;
        data.stockSecretWeaponHeal = 0;
        data.stockSecretWeaponAtk = 0;
        data.stockSecretWeaponDif = 0;
        data.stockSecretWeaponPlane = 0;

        GameDataManager.saveData = data;

        SaveUnit u0 = new SaveUnit();
        u0.id = 0;
        u0.unitId = 3;
        u0.unitNameId = 6;

        SaveUnit u1 = new SaveUnit();
        u1.id = 1;
        u1.unitId = 6;
        u1.unitNameId = 11;

        SaveUnit u2 = new SaveUnit();
        u2.id = 2;
        u2.unitId = 6;
        u2.unitNameId = 12;

        SaveUnit u3 = new SaveUnit();
        // An id, unitId and unitNameId of -1 mark an empty unit slot.
        u3.id = -1;
        u3.unitId = -1;
        u3.unitNameId = -1;

        SaveUnit u4 = new SaveUnit();
        u4.id = -1;
        u4.unitId = -1;
        u4.unitNameId = -1;

        SaveUnit[] saveUnits = { u0, u1, u2, u3, u4 };
        // Exchange sort that moves empty slots behind filled ones and orders filled units by
        // unitId/3 ascending. Equal groups are not swapped. Traced: u0 groups to 3/3=1 and u1 and
        // u2 to 6/3=2. No pair swaps, and j=3 and j=4 are skipped as empty, so the order stays u0,
        // u1, u2, empty, empty.
        for (int i = 0; i < saveUnits.Length-1; i++) {
            for(int j = i+1; j < saveUnits.Length; j++) {
                if (saveUnits[j].id != -1) {
                    if ((saveUnits[i].unitId / 3) > (saveUnits[j].unitId / 3) || saveUnits[i].id == -1) {
                        SaveUnit t = saveUnits[i];
                        saveUnits[i] = saveUnits[j];
                        saveUnits[j] = t;
                    }
                }
            }
        }
        
        GameDataManager.saveUnits = saveUnits;

        // Stage ids run 0 to 19. ToArray with typeof(SaveStage) yields a typed SaveStage[] rather
        // than object[].
        ArrayList saveStages = new ArrayList();
        for (int i = 0; i < 20; i++) {
            SaveStage item = new SaveStage();
            item.id = i;
            item.star = 0;
            item.allStar = 0;
            saveStages.Add(item);
        }

        GameDataManager.saveStages = (SaveStage[])saveStages.ToArray(typeof(SaveStage));
        GameDataManager.Save();
    }

    /// <summary>
    /// Order matters: wipe all data, record the launch count under INI_KEY, flush PlayerPrefs,
    /// re-read the initial flags, and only then rebuild the start data, which saves again.
    /// </summary>
    public void resetSaveData() {
        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

		// データ初期化
        GameDataManager.Instance.deleteAllData();

        // 起動回数を記録
        ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc(GameDataManager.INI_KEY, 1);

        // 強制的にデータ保存
        PlayerPrefs.Save();

        //導入部表示Flagを復元
        GameDataManager.Instance.initialRead();

        setStartData();
    }

    /// <summary>
    /// Opening is refused while a URL is already being opened, preventing duplicate opens. The URL
    /// opens after 0.6 seconds, while the achievement is reported immediately.
    /// </summary>
    public void pushTordanixButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        if (ServerAPI.Instance.isOpeningURL) {
            return;
        }

        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        ServerAPI.Instance.OpenURLWithDelay(ServerAPI.CYGAMES_URL, 0.6f);

        AchieveAndRankManager.Instance.ReportAchievement((int)AchieveId.CYGAMES);
    }

    /// <summary>
    /// Same flow as pushTordanixButton, with a different ServerAPI URL and achievement id.
    /// </summary>
    public void pushGarvevikButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        if (ServerAPI.Instance.isOpeningURL) {
            return;
        }

        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        ServerAPI.Instance.OpenURLWithDelay(ServerAPI.GARVEVIK_URL, 0.6f);

        AchieveAndRankManager.Instance.ReportAchievement((int)AchieveId.GARVEVIK);
    }

    //ゲーム開始初期化（uuid読み込み）
    private void initializeGame() {
        //ユーザー登録前
        if (GameDataManager.user_id == null || GameDataManager.user_id == string.Empty) {
            // With no user id the label reads Guest and the loading overlay stays up until
            // onUserCreate handles the sign-up result for the device uuid.
            showLoading();
            userIdLabel.GetComponent<UILabel>().text = "Guest";
            ServerAPI.Instance.SignUp(GameDataManager.uuid, onUserCreate);
        } else {
            string userIdText = GameDataManager.user_id;
            // The second index counts the space already inserted, so "123456789" becomes "123 456
            // 789". Insert throws ArgumentOutOfRangeException if the id has fewer than 6
            // characters.
            userIdText = userIdText.Insert(3, " ");
            userIdText = userIdText.Insert(7, " ");
            userIdLabel.GetComponent<UILabel>().text = "ID: " + userIdText;
            showAdd();
        }

        // The version label is set in both branches.
        versionLabel.GetComponent<UILabel>().text = "Version " + CurrentBundleVersion.version;
    }

    /// <summary>
    /// Success requires an empty error string and a non-empty user_id. Only then is the id shown
    /// and the first-ad coroutine started. Otherwise the label stays Guest and no ads appear.
    /// Loading is hidden either way.
    /// </summary>
    private void onUserCreate(string error) {
        GameDataManager.Log(error);

        if (error == string.Empty && GameDataManager.user_id != null && GameDataManager.user_id != string.Empty) {
            string userIdText = GameDataManager.user_id;
            userIdText = userIdText.Insert(3, " ");
            userIdText = userIdText.Insert(7, " ");
            userIdLabel.GetComponent<UILabel>().text = "ID: " + userIdText;
            // Started by name, so the string must match the coroutine method's name.
            StartCoroutine("showFirstAdd");
        }

        hideLoading();
    }

    /// <summary>
    /// For a newly created user, sends the conversion and session events to the ad plugin and waits
    /// 3 seconds before showing the banner and pop-up.
    /// </summary>
    IEnumerator showFirstAdd() {
        OmotePlugin.SendConversion(GameDataManager.user_id);
        OmotePlugin.SendSession();
        yield return new WaitForSeconds(3f);
        showAdd();
    }

    //omote広告表示
    private void showAdd() {
        OmoteManager.ShowBanner();
        OmoteManager.ShowPopUp();
    }
    //omote広告非表示
    public void removeAdd() {
        //omote広告除去
        OmoteManager.RemoveAds();
    }

    public void showLoading() {
        loading.SetActive(true);
    }
    public void hideLoading() {
        loading.SetActive(false);
    }

    /// <summary>
    /// The label text is set before the dialog becomes visible.
    /// </summary>
    public void showNotifDialog(string txt) {
        notifLabel.GetComponent<UILabel>().text = txt;
        notifDialog.SetActive(true);
    }
    public void hideNotifDialog() {
        notifDialog.SetActive(false);
    }

    public void pushNotifOkButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }

        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        hideNotifDialog();
    }

    /// <summary>
    /// GooglePlayサインインボタンが押された時
    /// </summary>
    public void pushGoogleSignInButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }

        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        // Sign-in starts 0.5 seconds later, by name through Invoke; the string must match
        // singinGooglePlay.
        Invoke("singinGooglePlay", 0.5f);
    }

    private void singinGooglePlay() {
        // While the overlay is active, Update also ignores Escape until onSignIn hides it.
        showLoading(); 
        AchieveAndRankManager.Instance.SignIn(onSignIn);
    }

    /// <summary>
    /// Loading hides on both outcomes. The button hides only on success, so a failed attempt can be
    /// retried.
    /// </summary>
    void onSignIn(bool result) {
        hideLoading();
        if (result) {
            googleSignInButton.SetActive(false);
        }
    }
}

/// <summary>
/// AchieveId
/// </summary>
enum AchieveId : int {
    /// <summary>
    /// Implicit values start at 0 and count up, as the trailing comments show. Callers cast them to
    /// int for ReportAchievement, so inserting or reordering members shifts every later id.
    /// </summary>
    CYGAMES,        //0
    GARVEVIK,          //1
    TWITTER,        //2
    PLAYSTART,      //3
    TUTORIAL,       //4
    STAGE1,         //5
    STAGE2,         //6
    STAGE3,         //7
    STAGE4,         //8
    STAGE5,         //9
    STAGE6,         //10
    STAGE7,         //11
    STAGE8,         //12
    STAGE9,         //13
    STAGE10,        //14
    STAGE11,        //15
    STAGE12,        //16
    STAGE13,        //17
    STAGE14,        //18
    STAGE15,        //19
    STAGE16,        //20
    STAGE17,        //21
    STAGE18,        //22
    STAGE19,        //23
    STAGE20,        //24
    STAR20,         //25
    STAR40,         //26
    STAR60,         //27
    STAR80,         //28
    STAR95,         //29
    CLEAR1,         //30
    CLEAR2,         //31
    WEAPON_BOMB,    //32
    WEAPON_HEAL,    //33 
    WEAPON_ATK,     //34 
    WEAPON_DIF,     //35
    WEAPON_PLANE,   //36
    NEW_SHIP,       //37
    UPGRADE,        //38
    POWERUP,        //39
    PARA_MAX,       //40
}
