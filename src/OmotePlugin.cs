using System;
using System.Reflection;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;

public class OmotePlugin : MonoBehaviour {
    public const string LTV_PARAM_SKU = "LTV_PARAM_SKU";
    public const string LTV_PARAM_PRICE = "LTV_PARAM_PRICE";
    public const string LTV_PARAM_QUANTITY = "LTV_PARAM_QUANTITY";
    public const string LTV_PARAM_CURRENCY = "LTV_PARAM_CURRENCY";

    static AndroidJavaClass SharedClass;
    static OmotePlugin mInstance = null;
    static string mLastAdPosition = null;
    static readonly string UriSchemeExternalAd = "omo-external";

    #region MonoBehaviour
    void Awake() {
        // Only the first OmotePlugin becomes the shared instance. A later duplicate logs an error
        // and returns early, so it never replaces the instance or AdViewPromise.Plugin.
        OmoteLog.ErrorUnless(mInstance == null, "OmotePlugin をバインドする GameObject が同時に複数存在します。");
        if (mInstance != null) {
            return;
        }
        mInstance = this;
        AdViewPromise.Plugin = this;
    }

    void OnDestroy() {
        // Clears both static references only for the registered instance, so destroying a
        // duplicate leaves the active one bound.
        OmoteLog.ErrorUnless(mInstance == this, "OmotePlugin をバインドする GameObject に不整合が発生しています。");
        if (mInstance == this) {
            AdViewPromise.Plugin = null;
            mInstance = null;
        }
    }
    #endregion
    #region public:static function

    /// <summary>
    /// デバッグモード設定。
    /// setServerUrl、sendConversion、sendSession などの
    /// 送信系の動作よりも前に呼ばれること。
    /// </summary>
    /// <param name="isDebuggable">Is debuggable.</param>
    public static void setDebugMode(bool isDebuggable) {
        OmoteLog.Info("setDebugMode(isDebuggable: {0}) called.", isDebuggable);
    }

    /// <summary>
    /// CV発火通知。
    /// </summary>
    /// <param name="appViewerId">[String型] App_viewer_id.</param>
    public static void SendConversion(string appViewerId) {
        OmoteLog.Info("SendConversion(appViewerId: {0}) called.", appViewerId);
        // The first call through getJavaClass also runs the native initialize before this event is
        // sent.
        getJavaClass().CallStatic("sendConversion", appViewerId);
    }

    /// <summary>
    /// セッション発火通知。
    /// </summary>
    public static void SendSession() {
        OmoteLog.Info("SendSession() called.");
        getJavaClass().CallStatic("sendSession");
    }

    /// <summary>
    /// LTV発火通知。
    /// </summary>
    /// <param name="cvPoint">[int型] 購入ポイント</param>
    public static void SendLtv (int cvPoint) {
        OmoteLog.Info("SendLtv(cvPoint: {0}) called.", cvPoint);
        getJavaClass().CallStatic("sendLtv", cvPoint);
    }

    /// <summary>
    /// 送信時に設定をする(push_uriの受信時などで使用される)
    /// </summary>
    /// <param name="key">[string型] Key.</param>
    /// <param name="value">[string型] Value.</param>
    public static void AddParameter(string key, string value) {
        // This is the only sender that does not log its arguments.
        getJavaClass().CallStatic("addParameter", key, value);
    }

    /// <summary>
    /// EVENT発火通知。
    /// </summary>
    /// <param name="eventId">[int型] Event identifier.</param>
    /// <param name="action">[string型] Action.</param>
    /// <param name="label">[string型] Label.</param>
    /// <param name="order_id">[string型] Order identifier.</param>
    /// <param name="sku">[string型] Sku.</param>
    /// <param name="item_name">[string型] Item name.</param>
    /// <param name="price">[double型] Price.</param>
    /// <param name="quantity">[int型] Quantity.</param>
    /// <param name="currency">[string型] Currency.</param>
    public static void SendEvent(int eventId, string action, string label, string order_id, string sku, string item_name, double price, int quantity, string currency) {
        OmoteLog.Info(
            "SendEvent(eventId:{0}, action:{1}, label:{2}, order_id:{3}, sku:{4}, item_name:{5}, price:{6}, quantity:{7}, currency:{8}) called.",
            eventId, action, label, order_id, sku, item_name, price, quantity, currency
        );
        // The arguments are passed in the same order as the parameters, so the Java sendEvent
        // signature must keep this order: int, five strings, double, int, string.
        getJavaClass().CallStatic("sendEvent", eventId, action, label, order_id, sku, item_name, price, quantity, currency);
    }

    /// <summary>
    /// アドビュー高さ取得
    /// </summary>
    /// <returns>アドビューの高さ.</returns>
    public static int getAdHeight() {
        // Each call asks the native side for the current height; nothing is cached here.
        int height = getJavaClass().CallStatic<int>("getAdHeight");
        return height;
    }

    /// <summary>
    /// 　広告表示
    /// </summary>
    /// <param name="type">[String型] Type.</param>
    /// <param name="position">[String型] Position.</param>
    /// <param name="showId">[int型] ID.</param>
    /// <param name="sizeType">[int型] Size type.</param>
    public static AdViewPromise ShowAd(string type, string position, int showId, int sizeType) {
        return showAdImpl("showAd", type, position, showId, sizeType);
    }

    /// <summary>
    /// 広告をサイズを自動計算して表示（noticeタイプのお知らせの場合は高さを言語に合わせて可変にしてくれます）
    /// </summary>
    /// <param name="type">[String型] Type.</param>
    /// <param name="position">[String型] Position.</param>
    /// <param name="showId">[int型] ID.</param>
    /// <param name="sizeType">[int型] Size type.</param>
    public static AdViewPromise ShowAdAutoSize(string type, string position, int showId, int sizeType) {
        return showAdImpl("showAdAutoSize", type, position, showId, sizeType);
    }

    /// <summary>
    /// Returns null when the method name is null or empty, or when the parameter check fails;
    /// callers must handle a null promise instead of calling remove on it.
    /// </summary>
    static AdViewPromise showAdImpl(string androidCallMethodName, string type, string position, int showId, int sizeType) {
        if (string.IsNullOrEmpty(androidCallMethodName)) {
            OmoteLog.Error("androidCallMethodName に指定される関数名が null または空白です。");
            return null;
        }
        if (!checkExternalAdParam()) {
            return null;
        }
        // The position is recorded only after both checks pass, so a rejected call leaves the
        // previous value in place.
        mLastAdPosition = position;
        // The native side is given the current Unity activity, looked up on each call, because the
        // ad view is attached to that activity.
        var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
        // The Java method is chosen by name, so androidCallMethodName must match a static method
        // on the wrapper that takes the activity, type, position, showId and sizeType in this
        // order.
        var promise = getJavaClass().CallStatic<AndroidJavaObject>(androidCallMethodName, activity, type, position, showId, sizeType);
        return new AdViewPromise(promise);
    }

    /// <summary>
    /// Gets the install identifier.
    /// </summary>
    /// <returns>The install identifier.</returns>
    public static string getInstallId() {
        var installId = getJavaClass().CallStatic<string>("getInstallId");
        return installId;
    }

    /// <summary>
    /// Gets the install identifier local.
    /// </summary>
    /// <returns>The install identifier local.</returns>
    public static string getInstallIdLocal() {
        var installId = getJavaClass().CallStatic<string>("getInstallIdLocal");
        return installId;
    }

    /// <summary>
    /// Deletes the install identifier.
    /// </summary>
    public static void deleteInstallId() {
        getJavaClass().CallStatic("deleteInstallId");
    }

    /// <summary>
    /// Deletes the app viewer identifier.
    /// </summary>
    public static void DeleteAppViewerId() {
        getJavaClass().CallStatic("deleteAppViewerId");
    }

    /// <summary>
    /// Lazily creates the Java bridge class and runs its initialize with the current activity on
    /// first use, so every call through here reaches an initialized wrapper. There is no locking,
    /// so the first call is expected on a single thread.
    /// </summary>
    static AndroidJavaClass getJavaClass() {
        if (SharedClass == null) {
            SharedClass = new AndroidJavaClass("jp.dortedor.omotenashiunity.wrapper.OmotenashiUnity");

            var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            SharedClass.CallStatic("initialize", activity);
        }
        return SharedClass;
    }

    /// <summary>
    /// 外部広告表示をする際のパラメータ チェック処理
    /// </summary>
    static bool checkExternalAdParam() {
        return true;
    }

    /// <summary>
    /// 外部広告表示
    /// </summary>
    /// <param name="url">URL.</param>
    void showExternalAd(string url) {
    }
    #endregion
}

/// <summary>
/// AdView promise.
/// </summary>
public class AdViewPromise {
    /// <summary>
    /// The setter is public but the getter is private, so Awake and OnDestroy can bind the plugin
    /// while other code cannot read it.
    /// </summary>
    public static OmotePlugin Plugin { private get; set; }
    AndroidJavaObject mPromise;

    /// <summary>
    /// Initializes a new instance of the <see cref="AdViewPromise"/> class.
    /// </summary>
    /// <param name="promise">Promise.</param>
    public AdViewPromise(AndroidJavaObject promise) {
        mPromise = promise;
    }

    /// <summary>
    /// Remove this instance.
    /// </summary>
    public void remove() {
        // A promise wrapping null does nothing when removed, so remove can be called safely more
        // than once.
        if (mPromise == null) {
            return;
        }
        mPromise.Call("remove");
    }

    /// <summary>
    /// The Conditional attribute removes calls to this method unless USE_EXTERNAL_AD is defined
    /// where they are compiled.
    /// </summary>
    [Conditional("USE_EXTERNAL_AD")]
    void hideExternalAd() {
        // The type is looked up by name through reflection so this builds without
        // OmoteImobilePlugin; if the type is absent, nothing happens.
        var extHandleType = Type.GetType("OmoteImobilePlugin");
        if (extHandleType == null) {
            return;
        }
        // The type is expected to have a public static method named hide that takes no parameters,
        // since it is invoked with a null target.
        extHandleType.GetMethod("hide").Invoke(null, null);
    }
}
