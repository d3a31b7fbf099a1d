/*
 * A single persistent component that starts, pauses, resumes and stops Kamcord recording, keeping
 * GameDataManager.rec and hasRec in step with it. Stopping fills in the share texts for each
 * network and then opens the Kamcord share view. A static kamcordError flag follows Kamcord's
 * isEnabledChanged event. The first instance subscribes its handlers in Awake and Start, and
 * removes them in OnDestroy.
 */
using UnityEngine;

public class MovieManager : SingletonMonoBehaviour<MovieManager> {

	/// <summary>
	/// The integer values 0 to 3 that setRecMode receives; any other value matches no case and does
	/// nothing.
	/// </summary>
	internal enum RecMode {
		Rec,		// 録画
		Pause,		// 一時停止
		Resume,		// 再開
		Stop,		// 停止
	}

	//Kamcord Prefab
	public GameObject kamcordPrefab;

	/// <summary>
	/// Set when Kamcord reports it is disabled and cleared when it reports it is enabled again; it
	/// is static, so it keeps its value across scene loads.
	/// </summary>
	public static bool kamcordError = false;

	public void Awake() {
		// Duplicates destroy their whole GameObject before subscribing to anything, so only the
		// Instance object persists and holds the handlers.
		if (this != MovieManager.Instance) {
			Destroy (this.gameObject);
			return;
		}

		DontDestroyOnLoad (this.gameObject);

		// When Kamcord raises this event, MyAdjustAndroidWhitelist runs, which in turn calls
		// addBlackList.
		Kamcord.adjustAndroidWhitelist += MyAdjustAndroidWhitelist;
	}
	private void addBlackList() {
		Kamcord.BlacklistDevice ("geevl04e");
	}

	void Start () {
		kamcordRegisterCallbacks();
		// Sets which networks the share view offers, before any recording can be shared.
		Kamcord.SetShareTargets(Kamcord.ShareTarget.YOUTUBE, Kamcord.ShareTarget.FACEBOOK, Kamcord.ShareTarget.TWITTER, Kamcord.ShareTarget.NICONICO);
		Kamcord.SetNicoNicoDeveloperCredentials("NICONICO_DEVELOPER_ID", "NICONICO_DEVELOPER_SECRET");
		Kamcord.SetLoggingEnabled(false);
	}

	void Update () {
	}

	public static void setRecMode(int recParam)
	{
		// Every mode is ignored unless a recording is already flagged. For example, setRecMode(3)
		// while rec is true stops recording and opens the share view with the default texts, but
		// setRecMode(0) while rec is false does nothing.
		if (GameDataManager.rec) {
			switch (recParam) {
			case (int)RecMode.Rec:	// 録画
				GameDataManager.rec = true;
				Kamcord.StartRecording();
				break;
			case (int)RecMode.Pause:	// 一時停止
				Kamcord.Pause();
				break;
			case (int)RecMode.Resume:	// 再開
				Kamcord.Resume();
				break;
			case (int)RecMode.Stop:		// 停止
				GameDataManager.rec = false;
				Kamcord.StopRecording();
				// An empty string makes shareMovieSetting fall back to the default text, so the
				// tweet includes the product URL. Unlike Stop, this path leaves hasRec unchanged.
				shareMovieSetting(string.Empty);
				break;
			}
		}
	}

	public static void Rec()
	{
		GameDataManager.rec = true;
		Kamcord.StartRecording();
	}

	/// <summary>
	/// The flag is cleared before StopRecording. The share texts are then set and the view opened;
	/// hasRec is set only after all of that.
	/// </summary>
	public static void Stop(string defaultTxt)
	{
		GameDataManager.rec = false;

		Kamcord.StopRecording();

		shareMovieSetting(defaultTxt);
		GameDataManager.hasRec = true;
	}

	public static void shareMovieSetting(string defaultTxt) {
		// A null or empty text is replaced by the fixed game-title string, which is the same
		// string passed to SetVideoTitle.
		if (defaultTxt == null || defaultTxt == string.Empty) {
			defaultTxt = "最強！グンマ海軍";
		}

		//Kamcord
		//共有動画のタイトル
		Kamcord.SetVideoTitle ("最強！グンマ海軍");
		//共有動画の説明：【SNSにあげた動画の説明文】 URL
		Kamcord.SetFacebookDescription (defaultTxt + " " + ServerAPI.PRODUCT_URL);
		Kamcord.SetYouTubeSettings (defaultTxt + " " + ServerAPI.PRODUCT_URL, "最強グンマ海軍,ちょゲつく");
		Kamcord.SetYouTubeVideoCategory(Kamcord.YouTubeVideoCategory.GAMING);
		// The product URL goes into the tweet only when the text is the default. A caller-supplied
		// text gets only the hashtags, for example "abc  #…" with no URL.
		if (defaultTxt == "最強！グンマ海軍") {
			//「Twitterから動画つきでツイートのデフォルト値」を設定できます。
			Kamcord.SetDefaultTweet (defaultTxt + " " + ServerAPI.PRODUCT_URL + " #最強グンマ海軍 #ちょゲつく");
		} else {
			Kamcord.SetDefaultTweet (defaultTxt + "  #最強グンマ海軍 #ちょゲつく");
		}

		Kamcord.SetDefaultNicoNicoDescription (defaultTxt + " " + ServerAPI.PRODUCT_URL );
		// Called last, so the share view opens only after every description has been set.
		movieUpload ();
	}

	private static void movieUpload () {
		Kamcord.ShowView ();
	}
	/// <summary>
	/// Plays the OK sound and the tap effect before opening the share view; it needs a TapParticle
	/// in the scene, since FindObjectOfType returns null otherwise.
	/// </summary>
	public static void movieUploadButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
		FindObjectOfType<TapParticle> ().pushButton ();
		Kamcord.ShowView ();
	}

	//Kamcordのコールバック
	private void kamcordRegisterCallbacks() {
		Kamcord.isEnabledChanged += gunmaKamcordIsEnabledChanged;
	}
	/// <summary>
	/// kamcordError always ends up as the opposite of enabled. Disabling also clears hasRec, so a
	/// pending recording is no longer counted as available.
	/// </summary>
	public void gunmaKamcordIsEnabledChanged(bool enabled) {
		if (enabled) {
			kamcordError = false;
		} else {
			kamcordError = true;
			GameDataManager.hasRec = false;
		}
		GameDataManager.Log ("Hello gunmaKamcordIsEnabledChanged");
	}
	/// <summary>
	/// Removes both handlers from Kamcord's static events so that they no longer call into a
	/// destroyed component.
	/// </summary>
	private void OnDestroy() {
		UnGunmaRegisterCallbacks();
	}
	private void UnGunmaRegisterCallbacks() {
		Kamcord.isEnabledChanged -= gunmaKamcordIsEnabledChanged;
		//Kamcordのコールバック
		Kamcord.adjustAndroidWhitelist -= MyAdjustAndroidWhitelist;
	}
	private void MyAdjustAndroidWhitelist() {
		addBlackList ();
	}
}
