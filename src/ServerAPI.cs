/*
 * Sends form-encoded POST requests to a game server from coroutines on one persistent
 * MonoBehaviour, and reports each outcome to a caller-supplied delegate as an error string, where
 * an empty string means success. Each public request method starts a private coroutine. That
 * coroutine builds a WWWForm, posts it to BASE_URL plus an endpoint path and waits in
 * ResponceCheckForTimeOutWWW. It then sorts the outcome into timeout, transport error or a parsed
 * JSON reply keyed by result_code, with "0" as success. Successful replies write the user id or
 * save data into GameDataManager. A separate helper opens a URL after a delay and raises
 * isOpeningURL until half a second after the open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ServerAPI : SingletonMonoBehaviour<ServerAPI> {
	public delegate void OnUserCreate(string error);
	public delegate void onhikitugiSend(string error, string relation_code, string password);
	public delegate void onhikitugiRecieve(string error);
	private readonly static string ERROR_CANNOT_CONNECT = "サーバーに\n接続できませんでした。";
	private readonly static string ERROR_TIMEOUT = "タイムアウトエラーです。";
	private readonly static string ERROR_HAPPEN = "エラーが発生しました。";
	private readonly static string ERROR_EMERGENCY_SERVER_MAINTENOUNCE = "サーバー緊急メンテナンス中です。";
	private readonly static string ERROR_SERVER_MAINTENOUNCE = "サーバーメンテナンス中です。";
	public static readonly string CYGAMES_URL = "http://www.publisher.example/";
	public static readonly string GARVEVIK_URL = "http://portal.example/";
	private static float timeout = 5f;


	public static string BASE_URL {
		get {
			string url = null;
			url = "https://gunma.portal.example/gunma/tool";
			// When SERVER_BASE_URL is set in the process environment it takes precedence over the
			// literal; otherwise the literal is returned.
			url = System.Environment.GetEnvironmentVariable("SERVER_BASE_URL") ?? url;

			if (url == null) {
				throw new System.NullReferenceException("Undefined environment symbol");
			}
			return url;
		}
	}

	public static string INQUIRY_URL {
		get {
			string url = null;
			url = "https://portal.example/sp/inquiry/game/form.php?game_id=GAME_ID_PLACEHOLDER";

			if (url == null) {
				throw new System.NullReferenceException("Undefined environment symbol");
			}
			return url;
		}
	}

	public static string KIYAKU_URL {
		get {
			string url = null;
			url = "https://gunma.portal.example/gunma/kiyaku";

			if (url == null) {
				throw new System.NullReferenceException("Undefined environment symbol");
			}
			return url;
		}
	}

	public static string REVIEW_URL {
		get {
			string url = null;
			url = "https://gunma.portal.example/gunma/review";

			if (url == null) {
				throw new System.NullReferenceException("Undefined environment symbol");
			}
			return url;
		}
	}

	public static string PRODUCT_URL {
		get {
			string url = null;
			url = "https://portal.example/product/gunma/";

			if (url == null) {
				throw new System.NullReferenceException("Undefined environment symbol");
			}
			return url;
		}
	}

	/// <summary>
	/// Keeps a single instance: a component that is not Instance destroys only itself, not its
	/// GameObject, and the surviving one keeps its GameObject across scene loads.
	/// </summary>
	public void Awake() {
		if (this != ServerAPI.Instance) {
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
	}


	//--
	//WWWのheadersはDictionaryなのに、require with headersのheadersは
	//Dictに非対応なので変換用
	private Dictionary<string, string> getCustomHeader(Hashtable headers) {
		// Casts each key and value to string, so a non-string entry throws InvalidCastException;
		// duplicate keys cannot arise because the source is a Hashtable.
		Dictionary<string, string> customHeaders = new Dictionary<string, string>();
		foreach (DictionaryEntry entry in headers) {
			customHeaders.Add((string)entry.Key, (string)entry.Value);
		}
		return customHeaders;
	}

	#region many

	//## 初期SignUP、起動SignUp
	public void SignUp(string uuid, OnUserCreate onusercreate) {
		StartCoroutine(_SignUp(uuid, onusercreate));
	}
	/// <summary>
	/// A reply with result_code "0" and a usrId stores the id in GameDataManager.user_id and
	/// reports an empty error. Codes 998 and 999 report the maintenance messages. Any other reply,
	/// including unparsable JSON, reports the generic error.
	/// </summary>
	private IEnumerator _SignUp(string uuid, OnUserCreate onusercreate) {
		WWWForm form = new WWWForm();
		form.AddField("api", "gunma");
		form.AddField("resource", CurrentBundleVersion.resourceVersion);
		form.AddField("version", CurrentBundleVersion.version);
		form.AddField("UUID", uuid);

		WWW www = new WWW(BASE_URL + "/signup", form.data, getCustomHeader(form.headers));
		yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, ServerAPI.timeout));
		// isDone still being false means the wait loop gave up at the timeout instead of the
		// request finishing.
		if (www.isDone == false) {//タイムアウトした時
			onusercreate(ERROR_CANNOT_CONNECT + "\n \n " + ERROR_TIMEOUT);
		} else if (www.error != null && www.error != string.Empty) {
			onusercreate(ERROR_CANNOT_CONNECT);
		} else {
			string error = ServerAPI.ERROR_HAPPEN;

			IDictionary jsonList = null;
			// A parse failure or a top-level value that is not a dictionary leaves jsonList null,
			// which falls through to the generic error.
			try { jsonList = (IDictionary)MiniJSON.Json.Deserialize(www.text); } catch { }
			if (jsonList != null && jsonList["result_code"] != null) {
				if (jsonList["result_code"].ToString() == "0") {//http200 success
					if (jsonList["usrId"] != null) {
						error = string.Empty;
						GameDataManager.user_id = jsonList["usrId"].ToString();
					}
				} else {
					if (jsonList["result_code"].ToString() == "99") {
					}
					if (jsonList["result_code"].ToString() == "998") {
						error = ERROR_EMERGENCY_SERVER_MAINTENOUNCE;
					} else if (jsonList["result_code"].ToString() == "999") {
						error = ERROR_SERVER_MAINTENOUNCE;
					}
				}
			}
			onusercreate(error);
		}
		// Only a finished request is disposed; a timed-out one just has its reference dropped.
		if (www.isDone == true) {
			www.Dispose();
		}
		www = null;
	}

	//##
	//Status ステータスチェック
	public void StatusCheck() {
		StartCoroutine(_StatusCheck());
	}
	/// <summary>
	/// Posts the stored user id and UUID to the status endpoint; the reply body is never read and
	/// no callback is made.
	/// </summary>
	private IEnumerator _StatusCheck() {
		WWWForm form = new WWWForm();
		form.AddField("api", "gunma");
		form.AddField("resource", CurrentBundleVersion.resourceVersion);
		form.AddField("version", CurrentBundleVersion.version);
		form.AddField("usrId", GameDataManager.user_id);
		form.AddField("UUID", GameDataManager.uuid);
		//リクエスト送信
		WWW www = new WWW(BASE_URL + "/status_check", form.data, getCustomHeader(form.headers));
		yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, ServerAPI.timeout));
		if (www.isDone == false) { //タイムアウトした時
		} else if (www.error != null && www.error != string.Empty) {
		}
		//通信終了
		if (www.isDone == true) {
			www.Dispose();
		}
		www = null;
	}

	//##
	//引き継ぎデータを送信
	public void HikitsugiSend(onhikitugiSend onhikitugiSend) {
		StartCoroutine(_HikitsugiSend(onhikitugiSend));
	}
	private IEnumerator _HikitsugiSend(onhikitugiSend onhikitugiSend) {
		WWWForm form = new WWWForm();
		form.AddField("api", "gunma");
		string userId = GameDataManager.user_id;
		// A null or empty user id is sent as "guest".
		if (userId == null || userId == string.Empty) {
			userId = "guest";
		}
		form.AddField("usrId", userId);
		form.AddField("UUID", GameDataManager.uuid);
		form.AddField("version", CurrentBundleVersion.version);
		string[] savedata = GameDataManager.getEncSaveData();
		form.AddField("save_data1", WWW.EscapeURL(savedata[0]));
		form.AddField("save_data2", WWW.EscapeURL(savedata[1]));
		form.AddField("save_data3", WWW.EscapeURL(savedata[2]));
		WWW www = new WWW(BASE_URL + "/json_record", form.data, getCustomHeader(form.headers));
		yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, ServerAPI.timeout));

		string relation_code = string.Empty;
		string password = string.Empty;
		if (www.isDone == false) { //タイムアウトした時
			onhikitugiSend(ERROR_CANNOT_CONNECT + "\n \n " + ERROR_TIMEOUT, relation_code, password);
		} else if (www.error != null && www.error != string.Empty) {
			onhikitugiSend(ERROR_CANNOT_CONNECT, relation_code, password);
		} else {
			string error = ServerAPI.ERROR_HAPPEN;
			IDictionary jsonList = null;
			try { jsonList = (IDictionary)MiniJSON.Json.Deserialize(www.text); } catch { }
			if (jsonList != null && jsonList["result_code"] != null) {
				if (jsonList["result_code"].ToString() == "0") {
					// Success needs the echoed usrId to equal the local user_id and a non-empty
					// relation code and password. Example: when user_id was empty and "guest" was
					// sent, an echoed "guest" does not equal the empty local id, so the generic
					// error is reported.
					if (jsonList["usrId"] != null
						&& jsonList["relation_code"] != null
						&& jsonList["password"] != null
						&& jsonList["usrId"].ToString() == GameDataManager.user_id
						&& jsonList["relation_code"].ToString() != string.Empty
						&& jsonList["password"].ToString() != string.Empty
					) {
						error = string.Empty;
						relation_code = jsonList["relation_code"].ToString();
						password = jsonList["password"].ToString();
					}
				} else if (jsonList["message"] != null && jsonList["message"].ToString() != string.Empty) {
					error = jsonList["message"].ToString();
				}
			}
			onhikitugiSend(error, relation_code, password);
		}
		if (www.isDone == true) {
			www.Dispose();
		}
		www = null;
	}
	//##
	//引き継ぎデータを受信
	public void HikitsugiRecieve(onhikitugiRecieve onhikitugiRecieve, string relationCode, string password) {
		StartCoroutine(_HikitsugiRecieve(onhikitugiRecieve, relationCode, password));
	}
	/// <summary>
	/// On success, all three save fields must be present and non-empty before they are unescaped
	/// and written through setEncSaveData, so a partial reply leaves the save data unchanged.
	/// </summary>
	private IEnumerator _HikitsugiRecieve(onhikitugiRecieve onhikitugiRecieve, string relation_code, string password) {
		WWWForm form = new WWWForm();
		form.AddField("api", "gunma");
		form.AddField("UUID", GameDataManager.uuid);
		form.AddField("version", CurrentBundleVersion.version);
		form.AddField("relation_code", relation_code);
		form.AddField("password", password);

		WWW www = new WWW(ServerAPI.BASE_URL + "/json_read", form.data, getCustomHeader(form.headers));
		yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, ServerAPI.timeout));
		if (www.isDone == false) { //タイムアウトした時
			onhikitugiRecieve(ERROR_CANNOT_CONNECT + "\n \n " + ERROR_TIMEOUT);
		} else if (www.error != null && www.error != string.Empty) {
			onhikitugiRecieve(ERROR_CANNOT_CONNECT);
		} else {
			string error = ServerAPI.ERROR_HAPPEN;
			IDictionary jsonList = null;
			try { jsonList = (IDictionary)MiniJSON.Json.Deserialize(www.text); } catch { }
			if (jsonList != null && jsonList["result_code"] != null) {
				if (jsonList["result_code"].ToString() == "0") {
					if (jsonList["save_data1"] != null && jsonList["save_data2"] != null && jsonList["save_data3"] != null) {
						string save_data1 = jsonList["save_data1"].ToString();
						string save_data2 = jsonList["save_data2"].ToString();
						string save_data3 = jsonList["save_data3"].ToString();
						if (save_data1 != string.Empty && save_data2 != string.Empty && save_data3 != string.Empty) {
							error = string.Empty;
							GameDataManager.setEncSaveData(WWW.UnEscapeURL(save_data1), WWW.UnEscapeURL(save_data2), WWW.UnEscapeURL(save_data3));
						}
					}
				} else if (jsonList["message"] != null && jsonList["message"].ToString() != string.Empty) {
					error = jsonList["message"].ToString();
				}
			}
			onhikitugiRecieve(error);
		}
		if (www.isDone == true) {
			www.Dispose();
		}
		www = null;
	}
	#endregion

	/// <summary>
	/// Polls isDone once per second rather than every frame. With the 5-second timeout, checks run
	/// at about 0, 1, 2, 3 and 4 seconds, and the loop exits at the first check at or past 5, so a
	/// request finishing mid-wait is seen only at the next tick. Time.time and WaitForSeconds both
	/// follow Time.timeScale, so a zero time scale stops the timeout from elapsing.
	/// </summary>
	private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout) {
		float requestTime = Time.time;
		while (false == www.isDone) {
			if (Time.time - requestTime < timeout) {
				yield return new WaitForSeconds(1f);
			} else {
				break;
			}
		}
		// The extra yield makes the caller resume at least one frame after the loop ends.
		yield return null;
	}

	/// <summary>
	/// Holds only one pending URL. A second OpenURLWithDelay before the first fires overwrites it,
	/// so both scheduled calls open the later URL.
	/// </summary>
	private string urlToOpenDelay;
	/// <summary>
	/// Raised when a delayed open is scheduled and cleared half a second after the URL is opened.
	/// </summary>
	public bool isOpeningURL;

	public void OpenURLWithDelay(string url, float delay) {
		urlToOpenDelay = url;
		isOpeningURL = true;

		// Invoke finds the method by name, so renaming OpenURLOnClick or resetOpeningURLFlag
		// breaks these calls only at runtime, not at compile time.
		Invoke("OpenURLOnClick", delay);
	}

	private void OpenURLOnClick() {
		Application.OpenURL(urlToOpenDelay);

		Invoke("resetOpeningURLFlag", 0.5f);
	}

	private void resetOpeningURLFlag() {
		isOpeningURL=false;
	}

}
