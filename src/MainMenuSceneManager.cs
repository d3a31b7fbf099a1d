/*
 * Drives the main menu scene. On start it reads saved progress and the last result to pick a
 * category of scripted dialogue, locks or unlocks the stage and customize buttons, fills the money
 * and item labels, and starts ads. The player pages through the chosen dialogue with
 * pushMessageWindow; the last page may advance saved progress and unlock buttons, after which
 * tapping the character shows random tips. The trophy and ranking buttons share
 * isGameCenterRunning with their sign-in and score-report callbacks, which hide the loading
 * spinner and show a notice on failure. The three scene-leaving buttons check FadeManager's fading
 * flag first and call removeAdd.
 */
using UnityEngine;
using System.Collections;
using System;
using GooglePlayGames;

/// <summary>
/// MainMenuScheneのマネージャクラス
/// </summary>
public class MainMenuSceneManager : MonoBehaviour {

    //====================
    //Const
    //====================

    /// <summary>
    /// ログインに失敗した旨
    /// </summary>
    static private readonly string CANNOT_SIGNIN = "Google Playに\n接続できませんでした";

    /// <summary>
    /// スコア送信に失敗した旨
    /// </summary>
    static private readonly string CANNOT_SEND = "Google Playに\n接続できませんでした";

    //====================
    //MonoBehavior Param
    //====================

    /// <summary>
    /// 背景オブジェクト1
    /// </summary>
    public GameObject bg1;

    /// <summary>
    /// 背景オブジェクト2
    /// </summary>
    public GameObject bg2;

    /// <summary>
    /// ステージボタン
    /// </summary>
    public GameObject toStageButton;

    /// <summary>
    /// カスタマイズボタン
    /// </summary>
    public GameObject toCustomButton;

    /// <summary>
    /// お金のラベル
    /// </summary>
    public GameObject moneyLabel;

    /// <summary>
    /// キャラクターオブジェクト
    /// </summary>
    public GameObject girl;

    /// <summary>
    /// かまめし数表示ラベル
    /// </summary>
    public GameObject kamameshiLabel;

    /// <summary>
    /// やきまんじゅう数表示ラベル
    /// </summary>
    public GameObject manjuLabel;

    /// <summary>
    /// だるま数表示ラベル
    /// </summary>
    public GameObject darumaLabel;

    /// <summary>
    /// メッセージボックスオブジェクト
    /// </summary>
    public GameObject messageBox;

    /// <summary>
    /// メッセージテキスト
    /// </summary>
    public GameObject messageLabel;

    /// <summary>
    /// 名前ラベル
    /// </summary>
    public GameObject messageNameLabel;

    /// <summary>
    /// メッセージボタン
    /// </summary>
    public GameObject messageButton;

    /// <summary>
    /// ステージボタンのNEWオブジェクト
    /// </summary>
    public GameObject newStage;

    /// <summary>
    /// カスタマイズのNEWオブジェクト
    /// </summary>
    public GameObject newCustom;

    /// <summary>
    /// インフォメーションのテキスト一覧
    /// </summary>
    private InfoTxtData[] messages;

    /// <summary>
    /// メッセージを見せる順番番号
    /// </summary>
    private int pageNo;

    /// <summary>
    /// 追加するメッセージ一覧
    /// </summary>
    private InfoTxtData[] extraMessages;

    /// <summary>
    /// チュートリアル用の赤丸ちゃん
    /// </summary>
    public GameObject tap;

    /// <summary>
    /// お知らせダイアログ
    /// </summary>
    public GameObject notifDialog;

    /// <summary>
    /// お知らせダイアログのテキスト
    /// </summary>
    public GameObject notifLabel;

    //S&R等ログイン中くるくる
    public GameObject loading;

    /// <summary>
    /// ゲームセンターへの接続コールバックからの戻りを待っている最中フラグ
    /// </summary>
    private bool isGameCenterRunning = false;

    //====================
    //Other Param
    //====================

    /// <summary>
    /// 表示済みメッセージ
    /// </summary>
    private int currenNum = -1;

    /// <summary>
    /// 顔を一定時間で戻すタイマー
    /// </summary>
    private float faceBackCount = -1.0f;

    //====================
    //MonoBehavior Function
    //====================
    /// <summary>
    /// 初期化処理
    /// </summary>
    void Start() {
        GameDataManager.Log("SplashScene");
        //セーブデータがはいっていなかったら初期データを入れる
        GameDataManager.getSaveData();
        SoundManager.Instance.PlayBGM("bgm_gunma_00");
        // setViews must run after getSaveData because setLabels and setMessages read saveData; it
        // also schedules showMessage through Invoke.
        setViews();
        // The tutorial marker and character taps stay off here; the collider is turned on later
        // only by showMessage for a one-page dialogue, or by pushMessageWindow on the last page
        // when progress is 9 or more.
        tap.SetActive(false);
        girl.GetComponent<BoxCollider>().enabled = false;

        AchieveAndRankManager.Instance.ReportAchievement((int)AchieveId.PLAYSTART);

        // Shows a banner, plus a pop-up when mainMenuNum is 1; every scene-leaving button calls
        // removeAdd to undo this.
        showAdd();
    }

    /// <summary>
    /// 表示処理一括
    /// </summary>
    void setViews() {
        // Both NEW badges and the notice dialog start hidden; setMessages then turns the badges
        // back on only for the cases that need them.
        newStage.SetActive(false);
        newCustom.SetActive(false);
        notifDialog.SetActive(false);
        setLabels();
        setMessages();
    }

    /// <summary>
    /// メッセージセット
    /// </summary>
    void setMessages() {
        // groups holds one ArrayList per message group in the chosen category. One group is picked
        // at random and played page by page.
        ArrayList groups = new ArrayList();
        InfoTxtData[] mData = GameDataManager.infoTxtTable;
        // Category 5 is the fallback at progress 9 or more when no case below changes it, e.g.
        // mainMenuNum 1 with resultNum 0 keeps 5.
        int category = 5;
        //ゲーム開始直後
        if (GameDataManager.saveData.progress < 5) {
            // Progress below 5 and 5 to 8 choose categories 0 and 1 and disable both navigation
            // buttons; pushMessageWindow re-enables the stage button on the last page, and for 5
            // to 8 also the customize button.
            category = 0;
            toStageButton.GetComponent<UIButton>().enabled = false;
            toStageButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            toCustomButton.GetComponent<UIButton>().enabled = false;
            toCustomButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        } else if (GameDataManager.saveData.progress < 9) {
            category = 1;
            toStageButton.GetComponent<UIButton>().enabled = false;
            toStageButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            toCustomButton.GetComponent<UIButton>().enabled = false;
            toCustomButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        } else {

            //トップからの遷移
            if (GameDataManager.mainMenuNum == 1) {
                // Arriving with mainMenuNum 1, resultNum picks the category: 2 and 3 also set
                // isNewStage and show the stage badge, 4 picks category 4, and 1 or any other
                // value keeps 5.
                switch (GameDataManager.resultNum) {
                    case 1: //アイテムをうまく使えた場合
                        category = 5;
                        break;
                    case 2: //アイテムを持っていなかった場合
                        category = 2;
                        GameDataManager.isNewStage = true;
                        newStage.SetActive(true);
                        break;
                    case 3: //キャラが動けなかった場合
                        category = 3;
                        GameDataManager.isNewStage = true;
                        newStage.SetActive(true);
                        break;
                    case 4: //カスタマイズフラグを立てた場合
                        category = 4;
                        break;
                }
                //結果画面からの遷移
            } else {
                // Progress exactly 9 is tested first, so it shows the stage badge and keeps
                // category 5 whatever resultNum is; otherwise resultNum 4 or 5 picks category 4,
                // and the badge shows for 2, 3 or 5.
                category = 5;
                if (GameDataManager.saveData.progress == 9) { //こんめし終わった直後はたまたま
                    newStage.SetActive(true);
                } else if (GameDataManager.resultNum == 2 || GameDataManager.resultNum == 3) {
                    newStage.SetActive(true);
                } else if (GameDataManager.resultNum == 4) {
                    category = 4;
                    newStage.SetActive(false);
                } else if (GameDataManager.resultNum == 5) {
                    category = 4;
                    newStage.SetActive(true);
                } else {
                    newStage.SetActive(false);
                }
            }

            // The customize badge shows until saveData.customizeFlag is positive; this branch runs
            // only at progress 9 or more, so earlier the badge stays hidden from setViews.
            if (GameDataManager.saveData.customizeFlag > 0) {
                newCustom.SetActive(false);
            } else {
                newCustom.SetActive(true);
            }
        }

        // Each matching row starts a group of every later row with the same txtNum, in table
        // order, and i jumps to the last such row so that group is not started again; e.g. txtNum
        // 7,7,8 in the category gives groups [row0,row1] and [row2]. The inner match does not
        // check category.
        for (int i = 0; i < mData.Length; i++) {
            if (mData[i].category == category) {
                int txtNum = mData[i].txtNum;
                ArrayList pages = new ArrayList();
                for (int j = i; j < mData.Length; j++) {
                    if (mData[j].txtNum == txtNum) {
                        pages.Add(mData[j]);
                        i = j;
                    }
                }
                groups.Add(pages);
            }
        }
        // If no row has this category, groups is empty. Range(0, 0) then returns 0 and the indexer
        // throws.
        ArrayList mMessages = (ArrayList)groups[UnityEngine.Random.Range(0, groups.Count)];
        // messages holds the pages of the one chosen group; pageNo restarts at 0 and only
        // pushMessageWindow advances it.
        messages = (InfoTxtData[])mMessages.ToArray(typeof(InfoTxtData));
        pageNo = 0;
        //メッセージ表示、メッセージボタン表示を外注できるソリューションがまだないので、300Msディレイをつける。
        messageBox.SetActive(false);
        // Invoke finds showMessage by its name as a string, so renaming that method stops the
        // dialogue from ever appearing.
        Invoke("showMessage", 0.3f);

        //豆知識リストも作っておく
        ArrayList tips = new ArrayList();
        // Category 16 rows form the pool showExtraMessage draws from when the character is tapped;
        // unlike the dialogue they are not grouped by txtNum.
        for (int i = 0; i < mData.Length; i++) {
            if (mData[i].category == 16) {
                tips.Add(mData[i]);
            }
        }
        extraMessages = (InfoTxtData[])tips.ToArray(typeof(InfoTxtData));
    }

    /// <summary>
    /// 表示メッセージの表示と、ボタンの設定を行う
    /// </summary>
    void showMessage() {
        messageBox.SetActive(true);
        messageNameLabel.GetComponent<UILabel>().text = messages[pageNo].txtName;
        messageLabel.GetComponent<UILabel>().text = messages[pageNo].message;
        // A one-page dialogue is already on its last page, so the character becomes tappable and
        // the next-page button is hidden and its box collider disabled; longer dialogues leave
        // that to pushMessageWindow.
        if (messages.Length == 1) {
            girl.GetComponent<BoxCollider>().enabled = true;
            messageButton.GetComponent<TweenAlpha>().enabled = false;
            messageButton.GetComponent<UISprite>().alpha = 0;
            messageBox.GetComponent<BoxCollider>().enabled = false;
        }
        // The row's cg column names the face sprite shown with that page.
        girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = messages[pageNo].cg;
    }

    /// <summary>
    /// ラベルの表示を行う
    /// </summary>
    public void setLabels() {
        // Money is shown as the number followed by " G", e.g. 1500 gives "1500 G".
        moneyLabel.GetComponent<UILabel>().text = string.Empty + GameDataManager.saveData.money + " G";
        int tmpKamameshi = GameDataManager.saveData.stockKamameshi;
        int tmpManju = GameDataManager.saveData.stockYakimanju;
        int tmpDaruma = GameDataManager.saveData.stockDaruma;

        // Negative stock counts are shown as 0 rather than with a minus sign.
        int manju;
        if (tmpManju < 0) {
            manju = 0;
        } else {
            manju = tmpManju;
        }

        int daruma;
        if (tmpDaruma < 0) {
            daruma = 0;
        } else {
            daruma = tmpDaruma;
        }

        int kamameshi;
        if (tmpKamameshi < 0) {
            kamameshi = 0;
        } else {
            kamameshi = tmpKamameshi;
        }

        // A count of 3 or more turns its label green, anything lower stays white.
        if (kamameshi >= 3) {
            kamameshiLabel.GetComponent<UILabel>().color = Color.green;
        } else {
            kamameshiLabel.GetComponent<UILabel>().color = Color.white;
        }
        if (manju >= 3) {
            manjuLabel.GetComponent<UILabel>().color = Color.green;
        } else {
            manjuLabel.GetComponent<UILabel>().color = Color.white;
        }
        if (daruma >= 3) {
            darumaLabel.GetComponent<UILabel>().color = Color.green;
        } else {
            darumaLabel.GetComponent<UILabel>().color = Color.white;
        }
        // D2 pads to at least two digits: 5 becomes "05", while 123 stays "123".
        kamameshiLabel.GetComponent<UILabel>().text = string.Format("{0:D2}", kamameshi);
        manjuLabel.GetComponent<UILabel>().text = string.Format("{0:D2}", manju);
        darumaLabel.GetComponent<UILabel>().text = string.Format("{0:D2}", daruma);
    }

    //一定時間ごとに起こす
    void Update() {

        // Escape closes the frontmost layer first, the notice dialog, then the option panel, and
        // returns to the title only when neither is open; it is ignored during a fade, and the
        // return skips the face timer for this frame.
        if (Input.GetKeyUp(KeyCode.Escape)
            && !FadeManager.Instance.isFading) {  //戻る

            if (notifDialog.activeSelf) {  //一番前に開いてるやつから書く
                SoundManager.Instance.runBackButtonSE();
                hideNotifDialog();
            } else {
                // The scene must contain an OptionManager, since the result is used directly.
                OptionManager manager = FindObjectOfType<OptionManager>();
                if (manager.isOptionAppear) {
                    SoundManager.Instance.runBackButtonSE();
                    manager.hideOption();
                } else {
                    pushBackButton();
                }
            }
            return;
        }

        //顔タイマーあり
        if (faceBackCount > 0.0f) {
            faceBackCount -= Time.deltaTime;
            if (faceBackCount <= 0.0f) {
                girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = "chara01_01";
            }
        }
    }

    //==============================
    //PushButton
    //==============================

    /// <summary>
    /// ステージ1へ行くボタン
    /// </summary>
    public void pushToStageButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        // resultNum is reset so the next menu visit does not reuse this result, and progress 9
        // moves to 10 before saving, which stops setMessages' progress-9 branch from showing the
        // stage badge again.
        GameDataManager.resultNum = 0;
        if (GameDataManager.saveData.progress == 9) {
            GameDataManager.saveData.progress = 10;
        }
        GameDataManager.Save();
        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        FadeManager.Instance.LoadLevel("StageScene", 0.25f);
        removeAdd();
    }

    /// <summary>
    /// カスタムルームへいくボタン
    /// </summary>
    public void pushToCustumButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        FadeManager.Instance.LoadLevel("CustomizeScene", 0.25f);
        removeAdd();
    }

    /// <summary>
    /// タイトルへ戻る
    /// </summary>
    public void pushBackButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        SoundManager.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        FadeManager.Instance.LoadLevel("TitleScene", 0.25f);
        removeAdd();
    }


    /// <summary>
    /// メッセージの次のページを表示する
    /// </summary>
    public void pushMessageWindow() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        // Taps on the last page do nothing; otherwise the next page is shown, and when that page
        // is the last one the next-page button is hidden and the box collider disabled so further
        // taps stop.
        if (pageNo + 1 < messages.Length) {
            SoundManager.Instance.runMessageSE();
            FindObjectOfType<TapParticle>().pushButton();
            pageNo++;
            messageNameLabel.GetComponent<UILabel>().text = messages[pageNo].txtName;
            messageLabel.GetComponent<UILabel>().text = messages[pageNo].message;
            girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = messages[pageNo].cg;
            if (pageNo >= messages.Length - 1) {
                messageButton.GetComponent<TweenAlpha>().enabled = false;
                messageButton.GetComponent<UISprite>().alpha = 0;
                messageBox.GetComponent<BoxCollider>().enabled = false;
                // Below progress 5 only the stage button is unlocked and the tutorial marker
                // shown; 5 to 8 unlocks both buttons and sets progress to 9, saving at once so the
                // unlock persists; at 9 or more the character becomes tappable for tips instead.
                if (GameDataManager.saveData.progress < 5) {
                    UIButton button = toStageButton.GetComponent<UIButton>();
                    button.enabled = true;
                    button.SetState(UIButtonColor.State.Normal, true);
                    newStage.SetActive(true);
                    tap.SetActive(true);
                } else if (GameDataManager.saveData.progress < 9) {
                    UIButton button = toStageButton.GetComponent<UIButton>();
                    button.enabled = true;
                    button.SetState(UIButtonColor.State.Normal, true);
                    GameDataManager.saveData.progress = 9;
                    GameDataManager.Save();

                    UIButton button2 = toCustomButton.GetComponent<UIButton>();
                    button2.enabled = true;
                    button2.SetState(UIButtonColor.State.Normal, true);

                    newStage.SetActive(true);
                    GameDataManager.isNewStage = true;
                    newCustom.SetActive(true);
                } else {
                    girl.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    //====================
    //Touch Event Function
    //====================

    /// <summary>
    /// キャラクターをタップした際のメッセージを表示する
    /// </summary>
    public void tapGirl() {
        SoundManager.Instance.runMessageSE();
        FindObjectOfType<TapParticle>().pushButton();
        showExtraMessage();
    }

    /// <summary>
    /// おまけカテゴリのメッセージを表示する
    /// </summary>
    void showExtraMessage() {
        // Draws until the index differs from the last shown one, so the same tip never appears
        // twice in a row; currenNum starts at -1, so the first draw is always accepted.
        int r = currenNum;
        while (r == currenNum) {
            r = UnityEngine.Random.Range(0, extraMessages.Length);
        }
        currenNum = r;

        messageNameLabel.GetComponent<UILabel>().text = extraMessages[currenNum].txtName;
        messageLabel.GetComponent<UILabel>().text = extraMessages[currenNum].message;
        girl.transform.FindChild("face").GetComponent<UISprite>().spriteName = extraMessages[currenNum].cg;
        // Starts the 3 second countdown that Update uses to restore the default face.
        faceBackCount = 3.0f;
    }

    //==============================
    //ADD Func
    //==============================
    ///<summary>
    ///広告表示
    ///</summary>
    void showAdd() {
        OmoteManager.ShowBanner();
        // The pop-up depends on the same mainMenuNum flag that setMessages uses to decide whether
        // resultNum picks the category.
        if (GameDataManager.mainMenuNum == 1) {
            OmoteManager.ShowPopUp();
        }
    }

    ///<summary>
    ///広告停止
    ///</summary>
    void removeAdd() {
        OmoteManager.RemoveAds();
    }


    /// <summary>
    /// ダイアログの表示
    /// </summary>
    public void showNotifDialog(string txt) {
        notifLabel.GetComponent<UILabel>().text = txt;
        // The dialog stays open until the OK button or Escape calls hideNotifDialog.
        notifDialog.SetActive(true);
    }

    /// <summary>
    /// ダイアログのクローズ
    /// </summary>
    public void hideNotifDialog() {
        notifDialog.SetActive(false);
    }

    /// <summary>
    /// 通知ダイアログのOKボタン
    /// </summary>
    public void pushNotifOkButton() {
        if (FadeManager.Instance.isFading) {
            return;
        }
        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        hideNotifDialog();
    }


    //GameCenterーー

    /// <summary>
    /// Trophyボタン押下
    /// </summary>
    public void pushTrophyButton() {
        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        // The spinner appears now and achieveSignIn runs 0.6 s later by name through Invoke;
        // either achieveSignIn or onAchieveSignIn hides it again.
        showLoading();  //くるくる

        //演出分まつ（最低限必要な時間がStart処理のため）
        Invoke("achieveSignIn", 0.6f);
    }

    void achieveSignIn() {

        //ログイン済だったら直接飛ばす
        if (Social.localUser.authenticated) {
            AchieveAndRankManager.Instance.ShowAchieveMent();
            hideLoading();  //くるくる
        } else {
            //GoodPlayGameによる認証やログインは別の画面遷移が発生する可能性がある
            isGameCenterRunning = true;
            // The flag is set before SignIn so the callback can tell that a result was expected.
            AchieveAndRankManager.Instance.SignIn(onAchieveSignIn);
        }
    }
    /// <summary>
    /// サインイン処理
    /// </summary>
    /// <param name='result'>
    /// 成否 TRUE:成功 FALSE:失敗
    /// </param>
    public void onAchieveSignIn(bool result) {
        hideLoading();  //くるくる

        // A callback with no pending request only hides the spinner; clearing the flag before
        // acting lets just one callback act per request.
        if (!isGameCenterRunning) {
            return;
        }
        isGameCenterRunning = false;

        if (result) {
            AchieveAndRankManager.Instance.ShowAchieveMent();
        } else {
            showNotifDialog(CANNOT_SIGNIN);
        }
    }


    /// <summary>
    /// Rankボタン押下
    /// </summary>
    public void pushRankingButton() {
        SoundManager.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();

        showLoading();  //くるくる

        //演出分まつ（最低限必要な時間がStart処理のため）
        Invoke("signIn", 0.6f);
    }

    void signIn() {

        //ログイン済だったら直接飛ばす
        if (Social.localUser.authenticated) {
            // Already signed in, this goes straight to reportScore, and the spinner stays up until
            // onReportScore.
            reportScore();  //くるくるは、スコアレポートおわったところで止める
        } else {
            //GoodPlayGameによる認証やログインは別の画面遷移が発生する可能性がある
            isGameCenterRunning = true;
            AchieveAndRankManager.Instance.SignIn(onSignIn);
        }
    }
    /// <summary>
    /// サインイン処理
    /// </summary>
    /// <param name='result'>
    /// 成否 TRUE:成功 FALSE:失敗
    /// </param>
    public void onSignIn(bool result) {

        // The spinner is hidden only on paths that end here, because a successful sign-in
        // continues into reportScore and onReportScore hides it.
        if (!isGameCenterRunning) {
            hideLoading();  //くるくる
            return;
        }
        isGameCenterRunning = false;

        if (result) {
            reportScore();  //くるくるは、スコアレポートおわったところで止める
        } else {
            showNotifDialog(CANNOT_SIGNIN);
            hideLoading();  //くるくる
        }
    }

    public void reportScore() {
        // The saved score is sent and the pending flag is set again, including on the direct path
        // from signIn, so onReportScore will act on the result.
        long currentScore = GameDataManager.saveData.score;
		
		//スコア送信する
        isGameCenterRunning = true;
        AchieveAndRankManager.Instance.ReportScore(currentScore, onReportScore);
    }

    public void onReportScore(bool result) {
        hideLoading();  //くるくる

        if (!isGameCenterRunning) {
            hideLoading();  //くるくる
            return;
        }
        isGameCenterRunning = false;
		
        // Success opens the leaderboard; failure shows CANNOT_SEND, whose text matches
        // CANNOT_SIGNIN.
        if (result) {
            AchieveAndRankManager.Instance.ShowLeaderBoard();
        } else {
            showNotifDialog(CANNOT_SEND);
        }
    }

    public void showLoading() {
        loading.SetActive(true);
    }

    public void hideLoading() {
        loading.SetActive(false);
    }
}
