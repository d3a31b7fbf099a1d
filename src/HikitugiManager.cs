/*
 * Runs two server-backed dialog flows from the title screen. The send flow calls
 * ServerAPI.HikitsugiSend and shows the returned code and password. The input flow reads a typed
 * code and password and passes them to ServerAPI.HikitsugiRecieve. Each button handler plays a
 * sound effect and a tap particle, then switches dialog GameObjects on or off. Server calls show
 * the TitleSceneManager loading indicator, and the callbacks hide it again. Both callbacks treat
 * an empty error string as success and show any other error string through showNotifDialog.
 */
using UnityEngine;

public class HikitugiManager : MonoBehaviour {

    /// <summary>
    /// Shown through showNotifDialog when either input label is empty; the "\n\n" puts a blank line
    /// inside the notification.
    /// </summary>
    readonly static string ERROR_NO_CODE_OR_PASS = "引き継ぎコードとパスワードの\n\n両方を入力して下さい。";
    /// <summary>
    /// Shown after HikitsugiRecieve reports an empty error string.
    /// </summary>
    readonly static string HIKITUGI_SUCCESS = "引き継ぎに成功しました！";

    /// <summary>
    /// Root dialog; hideHikitugiDialog deactivates it together with the four sub-dialogs below.
    /// </summary>
    public GameObject hikitsugiDialog;
    public GameObject hikitsugiInputDialog1;
    public GameObject hikitsugiInputDialog2;
    /// <summary>
    /// The text of this label and the next is read as the typed code and password in
    /// pushHikitsugiInputDialog2OKButton.
    /// </summary>
    public GameObject hikitsugiInputCodeLabel;
    public GameObject hikitsugiInputPassLabel;
    public GameObject hikitsugiSendDialog1;
    public GameObject hikitsugiSendDialog2;

    /// <summary>
    /// This label and the next receive the relation_code and password returned by the server.
    /// </summary>
    public GameObject hikitsugiSendCodeLabel;
    public GameObject hikitsugiSendPassLabel;

    /// <summary>
    /// Public flag set by showHikitugiDialog, showHikitugiSendDialog1 and the send success path,
    /// and cleared by hideHikitugiDialog; the single sub-dialog close buttons leave it as it is.
    /// </summary>
    public bool isHikitsugiShown;

    /// <summary>
    /// Closes every level at once, so no sub-dialog stays active once the root is hidden.
    /// </summary>
    public void hideHikitugiDialog() {
        hikitsugiDialog.SetActive(false);
        hikitsugiInputDialog1.SetActive(false);
        hikitsugiInputDialog2.SetActive(false);
        hikitsugiSendDialog1.SetActive(false);
        hikitsugiSendDialog2.SetActive(false);
        isHikitsugiShown = false;
    }

    public void showHikitugiDialog() {
        FindObjectOfType<TapParticle>().pushButton();
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        hikitsugiDialog.SetActive(true);
        isHikitsugiShown = true;
    }

    public void pushHikitugiDialogCloseButton() {
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        hideHikitugiDialog();
        isHikitsugiShown = false;
    }

    // 引き継ぎ送信
    public void pushHikitsugiSendButton() {
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        showHikitugiSendDialog1();
    }

    public void pushHikitsugiInputButton() {
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        showHikitugiInputDialog1();
    }

    // サーバーに送信　送信ダイアログ
    public void showHikitugiSendDialog1() {
        hikitsugiSendDialog1.SetActive(true);
        isHikitsugiShown = true;
    }

    /// <summary>
    /// The loading indicator goes up before the request, and onHikitsugiSend hides it on both the
    /// error and success branches.
    /// </summary>
    public void pushHikitsugiSend1OKButton() {
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        FindObjectOfType<TitleSceneManager>().showLoading();
        SingletonMonoBehaviour<ServerAPI>.Instance.HikitsugiSend(onHikitsugiSend);
    }

    public void pushCloseHikitugiSend1Button() {
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        hikitsugiSendDialog1.SetActive(false);
    }

    // 結果
    void onHikitsugiSend(string error, string relation_code, string password) {
        GameDataManager.Log(error);
        if(error != string.Empty) {
            FindObjectOfType<TitleSceneManager>().showNotifDialog(error);
        } else {
            hikitsugiSendDialog2.SetActive(true);
            isHikitsugiShown = true;
            hikitsugiSendCodeLabel.GetComponent<UILabel>().text = relation_code;
			hikitsugiSendPassLabel.GetComponent<UILabel>().text = password;
        }
        FindObjectOfType<TitleSceneManager>().hideLoading();
    }

    /// <summary>
    /// Closes both send dialogs, while pushCloseHikitugiSend2Button closes only the second and
    /// leaves the first one showing.
    /// </summary>
    public void pushHikitugiSend2OKButton() {
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        hikitsugiSendDialog1.SetActive(false);
        hikitsugiSendDialog2.SetActive(false);
    }

    public void pushCloseHikitugiSend2Button() {
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        FindObjectOfType<TapParticle>().pushButton();
        hikitsugiSendDialog2.SetActive(false);
    }

    // 引き継ぎコードの入力画面1
    public void showHikitugiInputDialog1() {
        hikitsugiInputDialog1.SetActive(true);
    }

    public void pushHikitugiInputDialog1HikituguButton() {
        FindObjectOfType<TapParticle>().pushButton();
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        showHikitsugiInputDialog2();
    }

    public void pushHikitugiInputDialog1CloseButton() {
        FindObjectOfType<TapParticle>().pushButton();
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        hikitsugiInputDialog1.SetActive(false);
    }

    // 引き継ぎコードの入力画面2
    public void showHikitsugiInputDialog2() {
        hikitsugiInputDialog2.SetActive(true);
    }

    /// <summary>
    /// Empty code or password shows the error and returns before any server call, so no loading
    /// indicator is shown for it.
    /// </summary>
    public void pushHikitsugiInputDialog2OKButton() {
        FindObjectOfType<TapParticle>().pushButton();
        SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
        string code = hikitsugiInputCodeLabel.GetComponent<UILabel>().text;
        string pass = hikitsugiInputPassLabel.GetComponent<UILabel>().text;
        if(code == string.Empty || pass == string.Empty) {
            FindObjectOfType<TitleSceneManager>().showNotifDialog(ERROR_NO_CODE_OR_PASS);
            return;
        }
        // The callback gets only an error string; the entered code and password are not passed
        // back.
        SingletonMonoBehaviour<ServerAPI>.Instance.HikitsugiRecieve(onHikitsugiInput, code, pass);
        FindObjectOfType<TitleSceneManager>().showLoading();
    }

    /// <summary>
    /// On success both input dialogs close after the success notice. On error they stay open with
    /// the typed text still in the labels.
    /// </summary>
    void onHikitsugiInput(string error) {
        GameDataManager.Log(error);
        if(error != string.Empty) {
            FindObjectOfType<TitleSceneManager>().showNotifDialog(error);
        } else {
            FindObjectOfType<TitleSceneManager>().showNotifDialog(HIKITUGI_SUCCESS);
            hikitsugiInputDialog1.SetActive(false);
            hikitsugiInputDialog2.SetActive(false);
        }
        // Runs after either branch, so the indicator shown in pushHikitsugiInputDialog2OKButton is
        // cleared whatever the result.
        FindObjectOfType<TitleSceneManager>().hideLoading();
    }

    public void pushHikitugiInputDialog2CloseButton() {
        FindObjectOfType<TapParticle>().pushButton();
        SingletonMonoBehaviour<SoundManager>.Instance.runBackButtonSE();
        hikitsugiInputDialog2.SetActive(false);
    }
}
