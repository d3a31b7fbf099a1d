/*
 * Runs a test scene for video capture with Kamcord. Start sets share targets, registers two
 * Kamcord event handlers and shows only the start button; the start and stop buttons then swap
 * visibility while FixedUpdate shows the elapsed recording time. Stopping goes through the static
 * Stop, which clears GameDataManager.rec, stops recording, fills share titles and texts, and opens
 * the Kamcord view. The back button destroys the Kamcord object, stops recording and loads
 * BackSceneName, and OnDestroy removes the handlers again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MovieTestシーンのメインクラス
/// </summary>
public class MovieTestManager : MonoBehaviour {

    //====================
    //MonoBehavior Param
    //====================

    /// <summary>
    /// 録画開始ボタン
    /// </summary>
    public GameObject RecStartButton;

    /// <summary>
    /// 録画停止ボタン
    /// </summary>
    public GameObject RecStopButton;

    /// <summary>
    /// カウンターテキスト
    /// </summary>
    public Text CountTxt;

    /// <summary>
    /// Scene loaded by pushBackButton; as a public field it can be changed in the Inspector, with
    /// TitleScene as the default.
    /// </summary>
    public string BackSceneName = "TitleScene";

    //====================
    //Other Param
    //====================

    /// <summary>
    /// カウンター
    /// </summary>
    float count;

    /// <summary>
    /// 表示用のカウント
    /// </summary>
    float showNum;

    /// <summary>
    /// 録画中か否か
    /// </summary>
    bool isRec;
    //====================
    //MonoBehavior Function
    //====================

    /// <summary>
    /// イニシャライズ
    /// </summary>
    public void Awake() {

    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Start() {

        //Kamcord測定用コードーーーーーーーー
        Kamcord.SetShareTargets(Kamcord.ShareTarget.Twitter, Kamcord.ShareTarget.YouTube, Kamcord.ShareTarget.NicoNico, Kamcord.ShareTarget.KamcordNotifications);
        Kamcord.SetNicoNicoDeveloperCredentials("YOUR_NICONICO_CONSUMER_KEY", "YOUR_NICONICO_CONSUMER_SECRET");	// ニコニコ動画を使用する場合は指定する

        //表示を調整する
        RecStartButton.SetActive(true);
        RecStopButton.SetActive(false);

        // Handlers added here are removed in OnDestroy, so no handler of this destroyed object
        // stays on the static Kamcord events.
        kamcordRegisterCallbacks();

        //初期設定
        isRec = false;
        count = 0.0f;
        showNum = 0.0f;
        CountTxt.text = "0";
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update() {

    }

    /// <summary>
    /// FixedUpdate
    /// </summary>
    void FixedUpdate() {
        if (isRec) {
            count += Time.fixedDeltaTime;
            //一定時間ごとに表示をすすめる
            if (count - showNum > 0.1) {
                showNum = count;
                CountTxt.text = showNum.ToString("F1");
            }
        }
    }

    /// <summary>
    /// 録画開始からスタート
    /// </summary>
    void recStart() {
        //録画前提情報を引継ぎ
        Kamcord.StartRecording();
        // Counters reset on every start so the display counts from zero for each recording.
        count = 0.0f;
        showNum = 0.0f;
        CountTxt.text = "0";
        isRec = true;
        //表示を調整する
        RecStartButton.SetActive(false);
        RecStopButton.SetActive(true);
    }

    /// <summary>
    /// 録画停止からスタート
    /// </summary>
    void recStop() {
        // An empty text makes shareMovieSetting use its default text, and the Kamcord view opens
        // as part of Stop.
        Stop(string.Empty);
        isRec = false;
        //表示を調整する
        RecStartButton.SetActive(true);
        RecStopButton.SetActive(false);
    }

    //====================
    //PushEvent Function
    //====================


    /// <summary>
    /// 録画開始ボタン
    /// </summary>
    public void pushRecStartButton() {
        recStart();         //押した場合は開始
    }

    /// <summary>
    /// 録画停止ボタン
    /// </summary>
    public void pushRecStopButton() {
        recStop();          //押した場合は停止
    }

    /// <summary>
    /// 視聴画面ボタン
    /// </summary>
    public void pushKamcordViewButton() {
        Kamcord.ShowWatchView();
    }

    /// <summary>
    /// アップロードボタン
    /// </summary>
    public void pushUploadButton() {
        Kamcord.ShowView();
    }


    /// <summary>
    /// 戻るボタン押下
    /// </summary>
    public void pushBackButton() {
        // Leaving destroys the scene's Kamcord object and stops recording before the scene change.
        Destroy(FindObjectOfType<Kamcord>().gameObject);
        Kamcord.StopRecording();
        isRec = false;
        Application.LoadLevel(BackSceneName);
    }

    //====================
    //Other Function
    //====================
	
	//kamcordのコールバック登録
	void kamcordRegisterCallbacks(){
		Kamcord.kamcordViewDidNotAppear += gunmaKamcordViewDidNotAppear;
		Kamcord.isEnabledChanged += gunmaKamcordIsEnabledChanged;
	}

	/// <summary>
	/// Both handlers only log and clear GameDataManager.rec; the enabled argument of the second is
	/// not read.
	/// </summary>
	public void gunmaKamcordViewDidNotAppear(){
		GameDataManager.Log("Hello gunmaKamcordViewDidDisappear");
        GameDataManager.rec = false;
	}
	
	public void gunmaKamcordIsEnabledChanged(bool enabled){
		GameDataManager.Log("Hello gunmaKamcordIsEnabledChanged");
        GameDataManager.rec = false;
	}

    void OnDestroy() {
        UnGunmaRegisterCallbacks();
    }

    void UnGunmaRegisterCallbacks() {
        Kamcord.kamcordViewDidNotAppear -= gunmaKamcordViewDidNotAppear;
        Kamcord.isEnabledChanged -= gunmaKamcordIsEnabledChanged;
    }

    /// <summary>
    /// ステージやスコアに応じた文章でだして、動画を撮影を止める
    /// </summary>
    /// <param name="defaultTxt">Text.</param>
    public static void Stop(string defaultTxt) {
        GameDataManager.rec = false;
        Kamcord.StopRecording();
        shareMovieSetting(defaultTxt);
    }

	public static void shareMovieSetting(string defaultTxt){
        // Null or empty text falls back to a fixed default, so every share field below gets
        // non-empty text; each target gets the same text with its own suffix, and the tweet adds a
        // hashtag.
        if (defaultTxt == null || defaultTxt == string.Empty) {
            defaultTxt = "テスト投稿";
        }

        //共通設定
        Kamcord.SetVideoTitle("テストタイトル");
        Kamcord.SetFacebookDescription(defaultTxt + string.Empty);//地まんちゃんはfacebookに対応した際ハッシュタグ禁止
        Kamcord.SetYouTubeSettings(defaultTxt + " ", "テストタグ");
        Kamcord.SetYouTubeVideoCategory(Kamcord.YouTubeVideoCategory.Games);//YouTube固有の設定項目らしい。ゲームでいいんじゃないでしょうか

        //XX非推奨用個別設定
        Kamcord.SetDefaultTweet(defaultTxt + " #テスト");//Twitterには#xx付きでデフォルト設定
        Kamcord.SetDefaultNicoNicoDescription(defaultTxt + " ");

        // The Kamcord view opens last, after every share text is set.
        movieUpload();
    }

    /// <summary>
    /// 画面遷移
    /// </summary>
    static void movieUpload() {
        Kamcord.ShowView();
    }
}
