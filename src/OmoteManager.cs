/*
 * Shows and removes Omote ads through three static promise handles, one each for icon, banner and
 * popup. Showing a banner or an icon first removes whatever banner or icon is up, so they replace
 * each other. A popup replaces only the previous popup. No ad is shown while
 * GameDataManager.user_id is empty. On Android, releasing F5 calls the picture plugin's camera.
 */
using UnityEngine;
using AOT;

public class OmoteManager : SingletonMonoBehaviour<OmoteManager> {

	//管理用プロミスオブジェクト
	private static AdViewPromise promiseIcon;
	/// <summary>
	/// Only one handle is kept per kind, so a newer ad of a kind overwrites the reference to the
	/// older one after it has been removed.
	/// </summary>
	private static AdViewPromise promiseBanner;
	private static AdViewPromise promisePop;

	public void Awake() {
		if (this != OmoteManager.Instance) {
			// Destroys only this component and not its GameObject, so the duplicate's other
			// components stay in the scene.
			Destroy (this);
			return;
		}
		
		DontDestroyOnLoad (this.gameObject);

		SetupOmotePlugin ();
	}

	void Start () {
	}

	void Update () {
		//撮影ボタンはタブレットの左側に配置
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp (KeyCode.F5)) {
				OmotePictPlugin.callCamera(null);
			}
		}
	}

	//バナー
	public static void ShowBanner () {
		// The banner and the icons are removed in both orders, so at most one of them is on screen
		// after any of these calls.
		if (GameDataManager.user_id != string.Empty) {
			if (promiseIcon != null) {
				promiseIcon.remove ();
			}
			if (promiseBanner != null) {
				promiseBanner.remove ();
			}

			promiseBanner = OmotePlugin.ShowAdAutoSize("BANNER", "BOTTOM", 3, 1);
		}
	}

	//ポップアップ
	public static void ShowPopUp () {
		if (GameDataManager.user_id != string.Empty) {
			if (promisePop != null) {
				promisePop.remove ();
			}

			// Does not touch the icon or banner handles, so a popup can show on top of either of
			// them.
			promisePop = OmotePlugin.ShowAdAutoSize("POPUP", "", 1, 1);
		}
	}

	//アイコン
	public static void ShowTopLeftIcon () {
		if (GameDataManager.user_id != string.Empty) {
			if (promiseIcon != null) {
				promiseIcon.remove ();
			}
			if (promiseBanner != null) {
				promiseBanner.remove ();
			}

			promiseIcon = OmotePlugin.ShowAdAutoSize("VSCROLL_ICON", "TOP_LEFT", 2, 3);
		}
	}

	/// <summary>
	/// Same as ShowTopLeftIcon except for the screen position; both methods store their result in
	/// promiseIcon.
	/// </summary>
	public static void ShowBottomRightIcon () {
		if (GameDataManager.user_id != string.Empty) {
			if (promiseIcon != null) {
				promiseIcon.remove ();
			}
			if (promiseBanner != null) {
				promiseBanner.remove ();
			}

			promiseIcon = OmotePlugin.ShowAdAutoSize("VSCROLL_ICON", "BOTTOM_RIGHT", 2, 3);
		}
	}

	//いらなくなったら
	public static void RemoveAds () {
		// Removes every ad that has been shown so far, without checking user_id.
		if (promiseIcon != null) {
			promiseIcon.remove ();
		}
		if (promiseBanner != null) {
			promiseBanner.remove ();
		}
		if (promisePop != null) {
			promisePop.remove ();
		}
	}

	private void SetupOmotePlugin () {
	}
}
