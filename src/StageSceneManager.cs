/*
 * Drives the stage selection screen. Start loads save data, places slide-in panels one background
 * width off screen, totals stars and then configures each "stageN" child of stages. That setup
 * covers lock state, name, flag or point marker and star icons, and scrolls the view to the
 * furthest unlocked stage. Tapping an icon stores the index in selectedStage and
 * GameDataManager.stageId, then opens the start dialog through a coroutine. Yes marks the stage as
 * battled and fades to GameScene, and No closes the dialog. Fading guards on FadeManager.isFading
 * block repeat taps, and ads are swapped through OmoteManager as dialogs open and close.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// ステージ選択シーンマネージャー
/// </summary>
public class StageSceneManager : MonoBehaviour {
    public GameObject bg1;
    public GameObject bg2;
    public GameObject stages;
    public GameObject scrollView;
    public GameObject starCountLabel;
    public GameObject startDialog;
    public GameObject startDialogBG;
    public GameObject startDialogImg;
    public GameObject startDialogLabel;
    public GameObject startYesButton;
    public GameObject startNoButton;
    public GameObject newStageCaption;
    public GameObject tap;

    /// <summary>
    /// Copied from GameDataManager in setStages; pushStageIcon bounds its name search by
    /// stageTable.Length, so Start must have run before any tap.
    /// </summary>
    StageData[] stageTable;
    SaveStage[] saveStages;
    /// <summary>
    /// Stays -1 until a stage icon is tapped. It then serves as the sprite suffix, the saveStages
    /// index and the id looked up in stageTable.
    /// </summary>
    int selectedStage = -1;

    /// <summary>
    /// These three objects are switched on by stageCount thresholds of 17, 18 and 19 in setStages.
    /// </summary>
    public GameObject hawaii;
    public GameObject atlantis;
    public GameObject gyalaxy;

    /// <summary>
    /// ローカルデータからセーブデータの取得
    /// ステージボタンごとにラベランダム位置の決定
    /// 星と攻略フラグの表示
    /// </summary>
    void Start() {
        GameDataManager.Log("StageScene");

        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_gunma_00");

        // Must precede the setup calls below, since they read saveData.progress,
        // saveData.clearCount and saveStages.
        GameDataManager.getSaveData();
        GameDataManager.mainMenuNum = 0;
        newStageCaption.SetActive(false);
        setViews();
        setLabels();
        setStages();

        // The flag is cleared before the caption opens, so the caption appears only on the first
        // visit after the flag was set.
        if(GameDataManager.isNewStage) {
            GameDataManager.isNewStage = false;
            showNewStageCaption();  
        }

        // 広告
        showAdd();
    }

    /// <summary>
    /// w is bg2's width, e.g. 1136. The start dialog background and the caption start at x = -1136,
    /// and every tween endpoint with negative x is rewritten to -1136, so they enter from one full
    /// width to the left. Positive endpoints are left unchanged.
    /// </summary>
    void setViews() {
        float w = bg2.GetComponent<UITexture>().localSize.x;
        startDialogBG.GetComponent<TweenPosition>().from.x = -w;
        startDialogBG.transform.localPosition = new Vector3(-w, 0.0f, 0.0f);
        newStageCaption.transform.FindChild("Caption").transform.localPosition = new Vector3(-w, 0.0f, 0.0f);
        foreach(TweenPosition tp in newStageCaption.transform.FindChild("Caption").GetComponents<TweenPosition>()) {
            if(tp.from.x < 0) {
                tp.from.x = -w;
            }
            if(tp.to.x < 0) {
                tp.to.x = -w;
            }
        }

        // progress below 10 means progress / 10 is 0, so only stage0 has been reached; the tap
        // object is shown only in that state.
        if(GameDataManager.saveData.progress < 10) {
            tap.SetActive(true);
        } else {
            tap.SetActive(false);
        }
        startDialog.SetActive(false);
    }

    /// <summary>
    /// saveData.progress counts in tens. A progress of 35 makes index 3 the current stage, 0 to 2
    /// unlocked and 4 upward locked. stageCount is the highest stage index that stays visible.
    /// </summary>
    void setStages() {
        int stageCount = showStageCount();
        int progress = GameDataManager.saveData.progress / 10;

        // When genuine is false, stageCount and progress are both forced to 1, so only stage0 and
        // stage1 are visible and unlocked.
        if(!GameDataManager.genuine) {
            stageCount = 1;
            progress = 1;
        }

        stageTable = GameDataManager.stageTable;
        saveStages = GameDataManager.saveStages;

        if(stageCount >= 19) {
            gyalaxy.SetActive(true);
        } else {
            gyalaxy.SetActive(false);
        }

        if(stageCount >= 18) {
            atlantis.SetActive(true);
        } else {
            atlantis.SetActive(false);
        }

        if(stageCount >= 17) {
            hawaii.SetActive(true);
        } else {
            hawaii.SetActive(false);
        }

        // The loop stops at the shorter of the table and the child count. Every index it reaches
        // needs a child named "stage" + i with the children looked up below.
        for(int i = 0; i < stageTable.Length &&
                       i < stages.transform.childCount; i++) {
            StageData data = stageTable[i];
            // The entry whose id equals i replaces the one at position i. For example, if position
            // 2 holds id 5, stage5 uses that entry. With no id match, the positional entry is
            // kept.
            for(int j = 0; j < GameDataManager.stageTable.Length; j++) {
                if(GameDataManager.stageTable[j].id == i) {
                    data = GameDataManager.stageTable[j];
                    break;
                }
            }
            GameObject stage = stages.transform.FindChild("stage" + i).gameObject;
            stage.SetActive(true);
            UILabel label = stage.transform.FindChild("StageName").GetComponent<UILabel>();
            GameObject flag = stage.transform.FindChild("flag").gameObject;
            GameObject point = stage.transform.FindChild("point").gameObject;
            GameObject star1 = stage.transform.FindChild("Star1").gameObject;
            GameObject star2 = stage.transform.FindChild("Star2").gameObject;
            GameObject star3 = stage.transform.FindChild("Star3").gameObject;
            GameObject star4 = stage.transform.FindChild("Star4").gameObject;
            GameObject star5 = stage.transform.FindChild("Star5").gameObject;
            GameObject star1b = stage.transform.FindChild("Star1b").gameObject;
            GameObject star2b = stage.transform.FindChild("Star2b").gameObject;
            GameObject star3b = stage.transform.FindChild("Star3b").gameObject;
            GameObject star4b = stage.transform.FindChild("Star4b").gameObject;
            GameObject star5b = stage.transform.FindChild("Star5b").gameObject;
            GameObject lockObj = stage.transform.FindChild("Lock").gameObject;
            GameObject newObj = stage.transform.FindChild("New").gameObject;

            // 星の表示非表示
            if(i <= progress && i != 0) {
                // 星の表示
				star1b.SetActive (true);
				star2b.SetActive (true);
				star3b.SetActive (true);
				star4b.SetActive (true);
				star5b.SetActive (true);
                // Stars come from the save slot for data.id. A count of 3 lights Star1 to Star3
                // and hides Star4 and Star5, while all five "b" objects are shown. Stage 0 never
                // shows stars.
                int starCount = saveStages[data.id].star;

                if(starCount < 1) {
                    star1.SetActive(false);
                } else {
                    star1.SetActive(true);
                }
                if(starCount < 2) {
                    star2.SetActive(false);
                } else {
                    star2.SetActive(true);
                }
                if(starCount < 3) {
                    star3.SetActive(false);
                } else {
                    star3.SetActive(true);
                }
                if(starCount < 4) {
                    star4.SetActive(false);
                } else {
                    star4.SetActive(true);
                }
                if(starCount < 5) {
                    star5.SetActive(false);
                } else {
                    star5.SetActive(true);
                }
            } else {
                // アンロックされていない
                star1.SetActive(false);
                star2.SetActive(false);
                star3.SetActive(false);
                star4.SetActive(false);
                star5.SetActive(false);
                star1b.SetActive(false);
                star2b.SetActive(false);
                star3b.SetActive(false);
                star4b.SetActive(false);
                star5b.SetActive(false);
            }

            // ↓順番逆にしないとやられる。
            if(i > progress) {
                // アンロックされていない
                label.text = "???";
                // Locked stage: the name is hidden as "???", the Lock object is shown, the sprite
                // becomes flag_enemy and the UIButton component is disabled.
                lockObj.SetActive(true);
                newObj.SetActive(false);
                stage.GetComponent<UIButton>().normalSprite = "flag_enemy";
                flag.SetActive(false);
                point.SetActive(true);
                stage.GetComponent<UIButton>().enabled = false;
            } else if(i == progress) {
                // いま一番進化しているステージ
                label.text = data.stageName;
                // Current stage: battleFlag 0 shows New. A flag above 1 shows the flag object,
                // otherwise the point object. Stage 0 always shows the flag without New.
                lockObj.SetActive(false);
                if(saveStages[data.id].battleFlag == 0) {
                    newObj.SetActive(true);
                } else {
                    newObj.SetActive(false);
                }
                stage.GetComponent<UIButton>().enabled = true;

                if(i == 0) {
                    flag.SetActive(true);
                    point.SetActive(false);
                    newObj.SetActive(false);
                } else
                if(saveStages[data.id].battleFlag > 1) {
                    flag.SetActive(true);
                    point.SetActive(false);
                } else {
                    flag.SetActive(false);
                    point.SetActive(true);
                }

                // スクロールビューを合わせる
                UIPanel panel = scrollView.GetComponent<UIPanel>();
                // Clip X is the negated stage x, clamped to ±(1524 - half bg2's width). Width 1136
                // gives a limit of 956, so a stage at x = 1200 yields -1200, which is clamped to
                // -956.
                float newClipX = -stage.transform.localPosition.x;
                float maxClipX = 1524 - bg2.GetComponent<UITexture>().width / 2;
                if(newClipX > maxClipX) {
                    newClipX = maxClipX;
                }
                if(newClipX < -maxClipX) {
                    newClipX = -maxClipX;
                }
                // The clip offset moves opposite to the view, so the clip window stays where it
                // was on screen.
                var dx = newClipX - scrollView.transform.localPosition.x;
                scrollView.transform.localPosition =
                    new Vector3(newClipX,
                                scrollView.transform.localPosition.y,
                                0.0f);
                panel.clipOffset -= new Vector2(dx, 0.0f);
            } else {
                // アンロック済み
                label.text = data.stageName;
                // Earlier unlocked stage: same New and flag/point rules as the current stage, but
                // without scrolling.
                lockObj.SetActive(false);
                if(saveStages[data.id].battleFlag == 0) {
                    newObj.SetActive(true);
                } else {
                    newObj.SetActive(false);
                }

                if(i == 0) {
                    flag.SetActive(true);
                    point.SetActive(false);
                    newObj.SetActive(false);
                } else
                if(saveStages[data.id].battleFlag > 1) {
                    flag.SetActive(true);
                    point.SetActive(false);
                } else {
                    flag.SetActive(false);
                    point.SetActive(true);
                }
                stage.GetComponent<UIButton>().enabled = true;
            }

            // 非表示処理
            if(i <= stageCount) {
                // Applied last, this overrides the SetActive(true) at the top of the loop. With
                // stageCount 3, stage0 to stage3 show, and later stages are configured but hidden.
                stage.SetActive(true);
            } else {
                stage.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 星の数
    /// </summary>
    public void setLabels() {
        // Sums allStar over every save slot, not the per-stage star used for icons. Slots with 2,
        // 5 and 0 give "x7".
        int starCount = 0;
        saveStages = GameDataManager.saveStages;
        for(int i = 0; i < saveStages.Length; i++) {
            starCount += saveStages[i].allStar;
        }
        starCountLabel.GetComponent<UILabel>().text = "x" + starCount;
    }

    void Update() {
        // Ignored while fading. One press closes the new-stage caption if open, otherwise the
        // start dialog through the No path, and only then returns to the main menu.
        if(Input.GetKeyUp(KeyCode.Escape)) {
            if(FadeManager.Instance.isFading) {
                return;
            }
            if(newStageCaption.activeSelf) {
                SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
                newStageCaption.SetActive(false);
                return;
            }
            if(startDialog.activeSelf) {
                pushStarNoButton();
                return;
            }
            pushBackButton();
            return;
        }
    }

    /// <summary>
    /// The pressed object's name must be "stage" + i for some i below stageTable.Length; any other
    /// name plays the effects and opens nothing.
    /// </summary>
    public void pushStageIcon() {
        if(FadeManager.Instance.isFading) {
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        for(int i = 0; i < stageTable.Length; i++) {
            if(ButtonPress.current.name == "stage" + i) {
                selectedStage = i;
                GameDataManager.stageId = selectedStage;
                showStartDialog();
                break;
            }
        }
    }

    /// <summary>
    /// ゲーム画面に移行
    /// </summary>
    public void pushToGameButton() {
        // 連打対策
        if(FadeManager.Instance.isFading) {
            return;
        }
        
        GameDataManager.stageId = selectedStage;
        SingletonMonoBehaviour<SoundManager>.Instance.runGunmaButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        FadeManager.Instance.LoadLevel("GameScene", 1.0f);
        SingletonMonoBehaviour<SoundManager>.Instance.fadeOutBGM(0.5f);

        // 広告
        removeAdd();
    }

    /// <summary>
    /// 戻る
    /// </summary>
    public void pushBackButton() {
        // 連打対策
        if(FadeManager.Instance.isFading) {
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        FadeManager.Instance.LoadLevel("MainMenuScene", 0.25f);

        // 広告
        removeAdd();
    }

    /// <summary>
    /// Replaces the corner icon ad with a banner while the dialog is open; pushStarNoButton swaps
    /// them back.
    /// </summary>
    void showStartDialog() {
        removeAdd();
        showBannerAdd();

        StartCoroutine(_showStartDialog());
    }

    IEnumerator _showStartDialog() {
        if(GameDataManager.saveData.progress < 10) {
            tap.SetActive(false);
        }
        // The text is the entry whose id is the stage's, as setStages picks the map's names.
        startDialogLabel.GetComponent<UILabel>().text = (System.Array.Find(stageTable, s => s.id == selectedStage) ?? stageTable[selectedStage]).txt;
        // The sprite is chosen by index, while the label text above is chosen by matching id.
        startDialogImg.GetComponent<UISprite>().spriteName = "txt_" + selectedStage;

        // 位置初期化
        startDialogBG.GetComponent<TweenPosition>().ResetToBeginning();

        yield return null;

        startDialog.SetActive(true);

        yield return null;

        // 表示
        startDialogBG.GetComponent<TweenPosition>().PlayForward();

        yield return null;
    }

    public void pushStarYesButton() {
        if(FadeManager.Instance.isFading) {
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.runGunmaButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        GameDataManager.stageId = selectedStage;
        
        // バトル開始フラグを立てる
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        // Only the first start moves battleFlag from 0 to 1 and saves it. On the next visit
        // setStages therefore drops the New marker, and values above 1 are left untouched.
        if(GameDataManager.saveStages[selectedStage].battleFlag == 0) {
            GameDataManager.saveStages[selectedStage].battleFlag = 1;
            GameDataManager.Save();
        }

        // 画面遷移
        FadeManager.Instance.LoadLevel("GameScene", 2.0f);
        SingletonMonoBehaviour<SoundManager>.Instance.fadeOutBGM(2.0f);

        // 広告
        removeAdd();
    }

    public void pushStarNoButton() {
        if(FadeManager.Instance.isFading) {
            return;
        }
        // Restores the tap object that _showStartDialog hid under the same progress condition.
        if(GameDataManager.saveData.progress < 10) {
            tap.SetActive(true);
        }
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        startDialog.SetActive(false);

        removeAdd();
        showAdd();
    }

    public void toCenter(Transform t) {
        // Centers the stages container on the given child through NGUI's UICenterOnChild.
        UICenterOnChild uiCenterObj = stages.GetComponent<UICenterOnChild>();
        uiCenterObj.CenterOn(t);
    }

    void showNewStageCaption() {
        newStageCaption.SetActive(true);
    }

    public void endNewStageCaption() {
        newStageCaption.SetActive(false);
    }

    public void pushNewStageCaption() {
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        newStageCaption.SetActive(false);
    }

    /// <summary>広告</summary>
    void showAdd() {
        OmoteManager.ShowBottomRightIcon();
    }
    
    /// <summary>広告</summary>
    void showBannerAdd() {
        OmoteManager.ShowBanner();
    }

    /// <summary>広告</summary>
    void removeAdd() {
        OmoteManager.RemoveAds();
    }

    int showStageCount() {
        int clearCount;
        // clearCount is clamped to the last row of clearTable. With four rows and a clearCount of
        // 7, row 3's min is returned.
        if(GameDataManager.saveData.clearCount >= GameDataManager.clearTable.Length) {
            clearCount = GameDataManager.clearTable.Length - 1;
        } else {
            clearCount = GameDataManager.saveData.clearCount;
        }
        return GameDataManager.clearTable[clearCount].min;
    }
}
