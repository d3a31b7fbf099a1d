/*
 * Runs the splash screen. Once the splash tween ends or is skipped, it checks the save-data error
 * flag and shows a reset dialog if that flag is set. Otherwise it signs up a new user when no user
 * id exists, then fades to the title scene. isTweenEnd lets that sequence start at most once, and
 * viewFlag blocks skipping for the first second.
 */
using UnityEngine;

public class SplashSceneManager : MonoBehaviour
{

	private bool isTweenEnd = false;
	public GameObject splashImage = null;

	public GameObject brokenDialog = null;
	public GameObject brokenDialogLabel = null;

	public GameObject hikitsugiDialog1 = null;
	public GameObject hikitsugiDialog2 = null;
	public GameObject hikitsugiCodeLabel = null;
	public GameObject hikitsugiPassLabel = null;
	public GameObject loadingDialog = null;
	public GameObject errorDialog = null;
	public GameObject errorLabel = null;
	private bool viewFlag = true;

	readonly static string SAVEDATA_BROKEN = "データが破損しています。\nセーブデータを初期化します。";
	void Start ()
	{
		GameDataManager.Log ("SplashScene");

		brokenDialog.SetActive (false);
		// Skip presses are ignored until this fires one second later.
		Invoke ("setViewFlag", 1f);
	}

	void Update ()
	{

	}

	void setViewFlag ()
	{
		viewFlag = false;
	}

	public void skipPushed ()
	{
		if (viewFlag)
			return;
		if (!isTweenEnd) {
			SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
			GameObject.FindObjectOfType<TapParticle> ().pushButton ();

			tweenEnd ();
			splashImage.GetComponent<TweenAlpha> ().duration = 0;
		}
	}

	public void tweenEnd ()
	{
		if (isTweenEnd)
			return;
		isTweenEnd = true;
	
		if (GameDataManager.hasSaveDataError) {
			showDataBrokenDialog ();
		} else {
			dataChecked ();
		}
	}

	void dataChecked ()
	{

		// A null or empty user id means no account exists yet.
		if (GameDataManager.user_id == null || GameDataManager.user_id == string.Empty) {
			showLoading ();
			SingletonMonoBehaviour<ServerAPI>.Instance.SignUp (GameDataManager.uuid, onUserCreate);
		} else {
			userChecked ();
		}
	}

	void onUserCreate (string error)
	{
		GameDataManager.Log (error);	
		// Conversion and session are reported only when signup returned an empty error and set a
		// user id; either way the scene moves on.
		if (error != string.Empty || GameDataManager.user_id == null || GameDataManager.user_id == string.Empty) {

		} else {
			OmotePlugin.SendConversion (GameDataManager.user_id);
			OmotePlugin.SendSession ();
		}
		hideLoading ();
		userChecked ();
	}

	void userChecked ()
	{
		toNextScene ();
	}
	
	void toNextScene ()
	{
		// Skips a second level load while a fade is already running.
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) {
			return;
		}
	
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("TitleScene", 1.5f);
	}

	void showDataBrokenDialog ()
	{
		brokenDialog.SetActive (true);
		string msg = SAVEDATA_BROKEN;
		brokenDialogLabel.GetComponent<UILabel> ().text = msg;
	}

	public void pushBrokenDialogOkButton ()
	{
		GameObject.FindObjectOfType<TapParticle> ().pushButton ();
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		brokenDialog.SetActive (false);
		// After the data is wiped and reread, dataChecked runs again, so an empty user id leads to
		// a fresh signup.
		SingletonMonoBehaviour<GameDataManager>.Instance.deleteAllData ();
		SingletonMonoBehaviour<GameDataManager>.Instance.initialRead ();
		dataChecked ();
	}

	public void showLoading ()
	{
		loadingDialog.SetActive (true);
	}

	public void hideLoading ()
	{
		loadingDialog.SetActive (false);
	}



	
	
}
