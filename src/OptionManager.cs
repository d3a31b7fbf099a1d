/*
 * Drives a scene's option and recording menus: it opens and closes panels, flips the sound toggle,
 * opens the terms, review and inquiry URLs through ServerAPI, and runs the Kamcord record and
 * share flow. Recording state is GameDataManager.rec, changed through MovieManager.Rec and Stop
 * and shown on recButton's sprite. Two flags, isShowingKamcord and isPressedKamdord, block
 * repeated taps while a Kamcord view opens. Taps set them; they are cleared by delayed Invoke
 * calls (0.6 s action, 1.2 s unlock, 5 s timeout) and by Kamcord view callbacks. Start runs
 * setKamcord, which registers the callbacks only when Kamcord is enabled, and OnDestroy removes
 * them.
 */
using UnityEngine;
using System;

/// <summary>
/// Set true by showOption and showRecOption, and false by hideOption and recStart.
/// </summary>
public class OptionManager : MonoBehaviour {

	//オプション画面起動フラグ
	public bool isOptionAppear;

	//オプション
	public GameObject optionDialog;
	//効果音
	public GameObject soundOnOffButton;
	public GameObject soundOnOffLabel;
	//お問い合わせ
	public GameObject toiawaseDialog;

	//------------------
	public GameObject loading;
	public GameObject dialog;
	public GameObject dialogText;
	public GameObject copyLight;

	public GameObject Movie;
	//録画
	public GameObject recButton;
	public GameObject recDialog;
	public GameObject recConfirmDialog;
	public GameObject recOnOffButton;
	public GameObject recOnOffLabel;
	//！連打対策
	private bool isPressedKamdord;
	/// <summary>
	/// isPressedKamdord is cleared by setIsPressedKamcord 1.2 s after a tap, or by a will-disappear
	/// or did-not-appear callback. isShowingKamcord is cleared by any view callback, by Kamcord
	/// being disabled, or by timeout.
	/// </summary>
	private bool isShowingKamcord;

	//初期化
	void Start () {
		optionDialog.SetActive (false);
		//------------------
		toiawaseDialog.SetActive (false);
		dialog.SetActive (false);
		copyLight.SetActive (false);

		setKamcord ();
	}

	/// <summary>
	/// Also runs again when Kamcord reports it is enabled, so the button and callbacks are rebuilt
	/// then.
	/// </summary>
	private void setKamcord() {	//録画ボタンの表示の制御
		//カスタマイズ画面は録画できないから消す
		//対応機種でないなら消しておく
		if (Application.loadedLevelName == "CustomizeScene") {
			Movie.SetActive (false);
		} else {
			Movie.SetActive (true);
			//対応機種であるかを判定
			if (Kamcord.IsEnabled ()) {
				//録画の停止中であるかを確認
				checkReconding();
				kamcordRegisterCallbacks ();
			} else {
				// On an unsupported device only the record button is hidden; Movie itself stays
				// active, and the reason is only logged.
				recButton.SetActive (false);		//録画ボタン非表示
				//対応してない理由
				String reason = Kamcord.GetDisabledReason ();
				GameDataManager.Log ("対応してない理由 = " + reason);
			}
		}
	}
	/// <summary>
	/// While recording, the button shows the post sprite and blinks through TweenAlpha. When
	/// stopped, it shows the shoot sprite, and the tween is rewound and turned off.
	/// </summary>
	private void checkReconding() {
		if (GameDataManager.rec) {
			//録画中
			recButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "btn_menu_toukou";
			recButton.transform.FindChild("Sprite").GetComponent<TweenAlpha>().enabled = true;
		} else {
			//停止中
			recButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "btn_menu_satuei";
			recButton.transform.FindChild("Sprite").GetComponent<TweenAlpha>().ResetToBeginning();
			recButton.transform.FindChild("Sprite").GetComponent<TweenAlpha>().enabled = false;
		}
	}

	void Update () {
	}

	//Optionの閲覧を閉じる
	public void hideOption () {
		// Closes every panel this component owns, including both recording dialogs; loading is
		// left as it is.
		optionDialog.SetActive (false);
		toiawaseDialog.SetActive (false);
		dialog.SetActive (false);
		copyLight.SetActive (false);
		recDialog.SetActive(false);
		recConfirmDialog.SetActive(false);

		isOptionAppear = false;
	}

	//optionを開く
	public void showOption () {
		toiawaseDialog.SetActive (false);
		optionDialog.SetActive (true);
		dialog.SetActive (false);
		copyLight.SetActive (false);
		isOptionAppear = true;
	}
	
	//効果音ボタンの表示を有効にする
	public void setSoundButton () {
		// The sprite, pressed sprite and label follow mute: unmuted gives blue and "ON", muted
		// gives red and "OFF".
		if (!GameDataManager.mute) {
			//効果音オン
			soundOnOffButton.GetComponent<UISprite> ().spriteName = "btn_blue";
			soundOnOffButton.GetComponent<UIButton> ().normalSprite = "btn_blue";
			soundOnOffButton.GetComponent<UIButton> ().pressedSprite = "btn_blue_push";
			soundOnOffLabel.GetComponent<UILabel> ().text = "ON";
		} else {
			//効果音オフ
			soundOnOffButton.GetComponent<UISprite> ().spriteName = "btn_red";
			soundOnOffButton.GetComponent<UIButton> ().normalSprite = "btn_red";
			soundOnOffButton.GetComponent<UIButton> ().pressedSprite = "btn_red_push";
			soundOnOffLabel.GetComponent<UILabel> ().text = "OFF";
		}
	}

	//Optionボタンを押したとき、
	public void pushOptionButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();

		setSoundButton ();
		showOption ();
	}

	//Optionの閲覧を閉じるボタンを押したとき
	public void pushCloseOptionButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		hideOption ();
	}

	//サウンドボタンの表示を反転する
	public void pushSoundButon() {
		// The flag is flipped first and the visuals then match the new value.
		// SoundManager.setSound runs after the flip, so it sees the updated mute.
		if (!GameDataManager.mute) {
			//効果音オン
			GameDataManager.mute = true;
			soundOnOffButton.GetComponent<UISprite> ().spriteName = "btn_red";
			soundOnOffButton.GetComponent<UIButton> ().normalSprite = "btn_red";
			soundOnOffButton.GetComponent<UIButton> ().pressedSprite = "btn_red_push";
			soundOnOffLabel.GetComponent<UILabel> ().text = "OFF";
		} else {
			//効果音オフ
			GameDataManager.mute = false;
			soundOnOffButton.GetComponent<UISprite> ().spriteName = "btn_blue";
			soundOnOffButton.GetComponent<UIButton> ().normalSprite = "btn_blue";
			soundOnOffButton.GetComponent<UIButton> ().pressedSprite = "btn_blue_push";
			soundOnOffLabel.GetComponent<UILabel> ().text = "ON";
		}

		//サウンド音源の設定
		SingletonMonoBehaviour<SoundManager>.Instance.setSound ();

		//サウンド音の再生
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		// The OK sound plays after setSound, so it goes through the sound settings just applied.
		FindObjectOfType<TapParticle> ().pushButton ();
	}

	//著作権表示ボタンボタンを押したとき
	public void pushCopylightButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		copyLight.SetActive (true);
	}

	//利用規約ボタン
	public void pushKiyakuButton () {
		//通信中は新規にプロセスを起さない
		if (SingletonMonoBehaviour<ServerAPI>.Instance.isOpeningURL) {
			// Returns before any sound or effect, so taps made while a URL is opening give no
			// feedback.
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		// ServerAPI opens the link 0.6 s later, which leaves time for the button sound and effect.
		SingletonMonoBehaviour<ServerAPI>.Instance.OpenURLWithDelay (ServerAPI.KIYAKU_URL, 0.6f);
	}

	//お問い合わせボタンを押したとき
	public void pushToiawaseButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		toiawaseDialog.SetActive (true);
	}

	//レビュー依頼
	public void pushReviewButton () {
		//通信中は新規にプロセスを起さない
		if (SingletonMonoBehaviour<ServerAPI>.Instance.isOpeningURL) {
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		SingletonMonoBehaviour<ServerAPI>.Instance.OpenURLWithDelay (ServerAPI.REVIEW_URL, 0.6f);
	}
	
	//お問い合わせOKボタンを押したとき
	public void pushToiawaseOKButton () {
		//通信中は新規にプロセスを起さない
		if (SingletonMonoBehaviour<ServerAPI>.Instance.isOpeningURL) {
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();

		// Each value is URL-escaped before concatenation, so characters such as "&" in a device
		// model become "%26" and cannot split the query.
		string entry_id = WWW.EscapeURL (GameDataManager.user_id);
		string entry_model = WWW.EscapeURL (SystemInfo.deviceModel);
		string entry_os = WWW.EscapeURL (SystemInfo.operatingSystem);
		string entry_appli = WWW.EscapeURL (CurrentBundleVersion.version);

		// Parameters are appended with "&", so INQUIRY_URL must already contain a query part.
		string url = ServerAPI.INQUIRY_URL + "&entry_id=" + entry_id + "&entry_os=" + entry_os + "&entry_model=" + entry_model + "&entry_appli=" + entry_appli;

		SingletonMonoBehaviour<ServerAPI>.Instance.OpenURLWithDelay (url, 0.6f);
	}

	//お問い合わせの閲覧を閉じるボタンを押したとき
	public void pushCloseToiawaseButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		toiawaseDialog.SetActive (false);
	}
	
	//ローディング中を表示する
	public void showLoading () {
		loading.SetActive (true);
	}
	
	//ローディング中を非表示にする
	public void hideLoading () {
		loading.SetActive (false);
	}

	//エラーをダイアログで表示する
	public void showErrorDialog (string error) {
		// Shows one message at a time; a second call replaces the text of a dialog that is already
		// open.
		dialog.SetActive (true);
		dialogText.GetComponent<UILabel> ().text = error;
	}

	//エラーダイアログのOKボタンを押したとき
	public void pushErrorOKButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		dialog.SetActive (false);
	}

	//著作権ダイアログを閉じる
	public void pushCopylightCloseButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		copyLight.SetActive (false);
	}

	//録画関連-----------------------------------------------------開始
	//録画設定メニュー表示ボタン
	public void recOptionButton () {
		// While recording, this button stops the recording and opens sharing; otherwise it opens
		// the recording settings.
		if (GameDataManager.rec) {
			//録画中なので、録画停止と動画投稿画面表示
			//動画投稿画面表示処理が重なると落ちるし、カムコードの都合上の連打対策処理
			if (isShowingKamcord || isPressedKamdord) {
				// Either flag being set means an earlier tap is still being handled, so the tap is
				// dropped without sound.
				return;
			}

			SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
			FindObjectOfType<TapParticle> ().pushButton ();
			//連打対策を行う
			isShowingKamcord = true;
			// Both flags are set before the delayed calls are scheduled, so taps in the next 0.6 s
			// are rejected.
			isPressedKamdord = true;
			//指定秒後実行させる
			Invoke("recStop", 0.6f);
			// Timeline after a tap at t=0: recStop at 0.6 s, unlock at 1.2 s, timeout at 5 s. If
			// Kamcord never calls back, timeout finds isPressedKamdord false and clears
			// isShowingKamcord, so taps work again.
			Invoke("setIsPressedKamcord", 1.2f);	
			//アプリが全くタップされないと上記2つの処理がすっ飛んでカムコードからの反応もないままフラグだけ残るので、それの防止のため
			Invoke("timeout", 5.0f);	
		} else {
			//録画していないので、設定画面表示処理
			SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
			FindObjectOfType<TapParticle> ().pushButton ();
			// rec is false in this branch, so the toggle is always drawn red with "OFF".
			setRecButton ();
			showRecOption ();
		}
	}
	//録画停止と動画投稿画面表示処理
	private void recStop() {
		//録画停止
		recButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "btn_menu_satuei";
		// Besides rewinding and disabling the tween, alpha is forced to 1 so the button does not
		// stay faded mid-blink. MovieManager.Stop then clears rec, sets the share texts, opens the
		// share view and sets hasRec.
		recButton.transform.FindChild("Sprite").GetComponent<TweenAlpha>().ResetToBeginning();
		recButton.transform.FindChild("Sprite").GetComponent<TweenAlpha>().enabled = false;
		recButton.transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 1.0f;
		MovieManager.Stop(string.Empty);	//録画終了処理
	}
	//録画設定メニューの表示処理
	public void showRecOption () {
		//対応機種か判定する
		if (!Kamcord.IsEnabled ()) {
			//エラー処理
			showErrorDialog ("動画投稿機能でエラーが\n発生しました。");
			// If Kamcord is disabled when the menu is requested, an error dialog shows, the record
			// button is hidden, and the settings dialog never opens.
			recButton.SetActive (false);		//録画ボタン非表示
			//対応してない理由
			String reason = Kamcord.GetDisabledReason ();
			GameDataManager.Log ("対応してない理由 = " + reason);
			return;
		}
		//録画設定画面を表示
		recDialog.SetActive (true);
		isOptionAppear = true;
	}
	//録画設定ボタンの画像表示をtrue/falseの値によって、変更する
	public void setRecButton () {
		//録画
		if (!GameDataManager.rec) {
			// Same colour and label mapping as the sound toggle, keyed on rec instead of mute.
			recOnOffButton.GetComponent<UISprite> ().spriteName = "btn_red";
			recOnOffButton.GetComponent<UIButton> ().normalSprite = "btn_red";
			recOnOffButton.GetComponent<UIButton> ().pressedSprite = "btn_red_push";
			recOnOffLabel.GetComponent<UILabel> ().text = "OFF";
		} else {
			recOnOffButton.GetComponent<UISprite> ().spriteName = "btn_blue";
			recOnOffButton.GetComponent<UIButton> ().normalSprite = "btn_blue";
			recOnOffButton.GetComponent<UIButton> ().pressedSprite = "btn_blue_push";
			recOnOffLabel.GetComponent<UILabel> ().text = "ON";
		}
	}
	//録画開始ボタンを押した時の処理
	public void pushRecConfirmButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();

		showRecConfirm ();
	}
	//録画開始の確認画面を表示
	private void showRecConfirm () {
		recConfirmDialog.SetActive (true);
	}
	//録画開始の確認画面を閉じるボタンを押したとき
	public void pushCloseRecConfirmButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		hideRecConfirm ();
	}
	//録画開始の確認画面を隠す
	private void hideRecConfirm () {
		recConfirmDialog.SetActive (false);
	}
	//録画開始OKボタンを押した時
	public void pushRecButton () {
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		recStart();		// 録画開始
	}
	//録画開始処理
	private void recStart() {
		//録画開始
		MovieManager.Rec();
		// Both recording dialogs close and the button switches to the blinking post sprite, which
		// matches checkReconding's recording branch.
		recConfirmDialog.SetActive (false);
		recDialog.SetActive (false);
		isOptionAppear = false;
		recButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "btn_menu_toukou";
		recButton.transform.FindChild("Sprite").GetComponent<TweenAlpha>().enabled = true;
	}
	//録画オプションを閉じるボタンを押したとき
	public void pushRecCloseOptionButton () {
		// Uses hideOption, so every open panel closes, not only the recording dialog.
		SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		hideOption ();
	}
	//録画関連-----------------------------------------------------終了
	
	//動画投稿メニューOKボタンを押したとき
	public void showRecMovieButton() {
		//カムコードの都合上の連打対策、UI破壊防止処理
		if (isShowingKamcord || isPressedKamdord) {
			// Same guard and timing pattern as the recording stop path, except that the Kamcord
			// watch view opens after 0.6 s.
			return;
		}
		//フラグ処理
		isShowingKamcord = true;
		// Here the flags are set before the sound plays; in uploadMovieButton they are set after
		// it. Both happen in the same frame.
		isPressedKamdord = true;

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		//指定秒後実行させる
		Invoke("showWatchView", 0.6f);
		Invoke("setIsPressedKamcord", 1.2f);
		//アプリが全くタップされない場合にフラグだけ残るので、そうならないための処理
		Invoke("timeout", 5.0f);
	}
	public void showWatchView() {
		Kamcord.ShowWatchView();
	}

	//動画投稿ボタンを押したとき
	public void uploadMovieButton () {
		//カムコードの都合上の連打対策、UI破壊防止処理
		if (isShowingKamcord || isPressedKamdord) {
			// Opens the Kamcord share view after 0.6 s, with the same lockout and 5 s timeout.
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		//フラグ処理
		isShowingKamcord = true;
		isPressedKamdord = true;
		//指定秒後実行させる
		Invoke("showView", 0.6f);
		Invoke("setIsPressedKamcord", 1.2f);
		//アプリが全くタップされない場合にフラグだけ残るので、そうならないための処理
		Invoke("timeout", 5.0f);
	}
	public void showView() {
		Kamcord.ShowView();
	}
	
	//Kamcordのコールバック
	private void kamcordRegisterCallbacks() {
		// Support can come back while this component lives; the handlers are taken off first so
		// that each is registered once.
		UnGunmaRegisterCallbacks();
		//タップがない場合に備えていて、そうならないための処理
		Kamcord.kamcordViewDidNotAppear += gunmaKamcordViewDidNotAppear;
		//コールバック
		Kamcord.kamcordViewDidAppear += gunmaKamcordViewDidAppear;
		//コールバック
		Kamcord.kamcordWatchViewDidAppear += gunmaKamcordWatchViewDidAppear;
		//コールバック
		Kamcord.kamcordViewWillDisappear += gunmaKamcordViewWillDisappear;
		//コールバック
		Kamcord.kamcordWatchViewWillDisappear += gunmaKamcordWatchViewWillDisappear;
		//対応機種か
		Kamcord.isEnabledChanged += gunmaKamcordIsEnabledChanged;
	}
	/// <summary>
	/// Raised when Kamcord has nothing to show. Both flags clear at once, and recording is marked
	/// stopped, so the button switches back to the shoot sprite.
	/// </summary>
	public void gunmaKamcordViewDidNotAppear() {
		showErrorDialog("投稿できる\n動画がありません。");
		GameDataManager.Log ("Hello gunmaKamcordViewDidDisappear");
		isShowingKamcord = false;
		isPressedKamdord = false;
		GameDataManager.rec = false;
		checkReconding ();
	}
	/// <summary>
	/// Clears isShowingKamcord only when the 1.2 s unlock has already run, so a tap still inside
	/// its lockout stays blocked.
	/// </summary>
	private void timeout () {
		if (!isPressedKamdord) {
			isShowingKamcord = false;
		}
	}
	private void setIsPressedKamcord() {
		GameDataManager.Log ("Hello setIsPressedKamcord");
		isPressedKamdord = false;
	}
	/// <summary>
	/// Appear callbacks clear only isShowingKamcord; isPressedKamdord still waits for the 1.2 s
	/// unlock.
	/// </summary>
	public void gunmaKamcordViewDidAppear() {
		GameDataManager.Log ("Hello gunmaKamcordViewDidAppear");
		isShowingKamcord = false;
	}
	/// <summary>
	/// Clears both flags as the view starts closing, so the next tap works without waiting for the
	/// timers.
	/// </summary>
	public void gunmaKamcordViewWillDisappear() {
		GameDataManager.Log ("Hello gunmaKamcordViewWillDisappear");
		isShowingKamcord = false;
		isPressedKamdord = false;
	}
	public void gunmaKamcordWatchViewDidAppear() {
		GameDataManager.Log ("Hello gunmaKamcordWatchViewDidAppear");
		isShowingKamcord = false;
	}
	public void gunmaKamcordWatchViewWillDisappear() {
		GameDataManager.Log ("Hello gunmaKamcordWatchViewWillDisappear");
		isShowingKamcord = false;
		isPressedKamdord = false;
	}
	public void gunmaKamcordIsEnabledChanged(bool enabled) {
		GameDataManager.Log ("Hello gunmaKamcordIsEnabledChanged");
		// On disable, any pending view lock is lifted, an error is shown, and the button is
		// redrawn as stopped.
		if (!enabled) {
			isShowingKamcord = false;
			showErrorDialog ("動画投稿機能でエラーが\n発生しました。");
			GameDataManager.rec = false;
			checkReconding ();
		}else{
			// On re-enable, setKamcord rebuilds the button and callbacks, and again skips all of
			// this in the customize scene.
			setKamcord();
		}
	}
	/// <summary>
	/// Kamcord's events are static, so without this removal they would keep calling into a
	/// destroyed component.
	/// </summary>
	private void OnDestroy() {
		UnGunmaRegisterCallbacks();
	}
	private void UnGunmaRegisterCallbacks() {
		//タップがない場合に備えていて、そうならないための処理
		Kamcord.kamcordViewDidNotAppear -= gunmaKamcordViewDidNotAppear;
		Kamcord.isEnabledChanged -= gunmaKamcordIsEnabledChanged;
		Kamcord.kamcordViewDidAppear -= gunmaKamcordViewDidAppear;
		Kamcord.kamcordWatchViewDidAppear -= gunmaKamcordWatchViewDidAppear;
		Kamcord.kamcordViewWillDisappear -= gunmaKamcordViewWillDisappear;
		Kamcord.kamcordWatchViewWillDisappear -= gunmaKamcordWatchViewWillDisappear;
	}
}
