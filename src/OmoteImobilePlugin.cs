/*
 * Shows and hides i-mobile inline ads from static settings. show picks the iPad or iPhone
 * parameters from the device model, checks that all three IDs are set, registers and starts the
 * spot, then shows an ad placed by a nine-way position string and remembers its view id. hide
 * makes every remembered view invisible and forgets the ids, so the next show starts a fresh list.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System;
using UnityEngine;

public static class OmoteImobilePlugin {

    public class Params {
        public const string DomainName = "i-mobile";

        public Params(int publisherId, int mediaId, int spotId) {
            PublisherId = publisherId.ToString();
            MediaId = mediaId.ToString();
            SpotId = spotId.ToString();
        }

        public string PublisherId { get; private set; }
        public string MediaId { get; private set; }
        public string SpotId { get; private set; }

        /// <summary>
        /// IDs come from int.ToString, which never yields an empty string, so this is true for any
        /// constructed instance, e.g. 123 becomes "123".
        /// </summary>
        public bool isValid() {
            return !string.IsNullOrEmpty(PublisherId)
            && !string.IsNullOrEmpty(MediaId)
            && !string.IsNullOrEmpty(SpotId);
        }
    }

    /// <summary>
    /// These must be assigned before show; a null value makes show log an error and return without
    /// an ad.
    /// </summary>
    public static Params ShowParamsForIPhone { get; set; }
    public static Params ShowParamsForIPad { get; set; }


    /// <summary>
    /// Maps the horizontal part of a position name; unknown names, including null, give CENTER.
    /// </summary>
    private static IMobileSdkAdsUnityPlugin.AdAlignPosition getAlignPosition(string omotePosition) {
        switch (omotePosition) {
        case "TOP_LEFT":
        case "LEFT":
        case "BOTTOM_LEFT":
            return IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT;
        case "TOP":
        case "CENTER":
        case "BOTTOM":
            return IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER;
        case "TOP_RIGHT":
        case "RIGHT":
        case "BOTTOM_RIGHT":
            return IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT;
        }
        return IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER;
    }


    /// <summary>
    /// Vertical counterpart; unknown names give BOTTOM, so an unrecognized position yields a
    /// bottom-center ad.
    /// </summary>
    private static IMobileSdkAdsUnityPlugin.AdValignPosition getValignPosition(string omotePosition) {
        switch (omotePosition) {
        case "TOP_LEFT":
        case "TOP":
        case "TOP_RIGHT":
            return IMobileSdkAdsUnityPlugin.AdValignPosition.TOP;
        case "LEFT":
        case "CENTER":
        case "RIGHT":
            return IMobileSdkAdsUnityPlugin.AdValignPosition.MIDDLE;
        case "BOTTOM_LEFT":
        case "BOTTOM":
        case "BOTTOM_RIGHT":
            return IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM;
        }
        return IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM;
    }

    /// <summary>
    /// Model names are matched case-insensitively by substring, iPad first; any other device falls
    /// back to the iPhone settings after an error that is logged only in debug builds.
    /// </summary>
    private static Params getShowParamForCurrentDevice() {
        string device = SystemInfo.deviceModel;
        if (device.ToLower().Contains("ipad")) {
            return ShowParamsForIPad;
        } else if (device.ToLower().Contains("iphone")) {
            return ShowParamsForIPhone;
        }

        // error 表示はされない。
        OmoteLog.Error("Invalid Device. : {0}", device);
        return ShowParamsForIPhone;
    }

    /// <summary>
    /// Every branch returns SmartPhone; only the error logging differs.
    /// </summary>
    private static IMobileSdkAdsUnityPlugin.AdType getAdTypeForCurrentDevice() {
        string device = SystemInfo.deviceModel;
        if (device.ToLower().Contains("ipad")) {
            return IMobileSdkAdsUnityPlugin.AdType.SmartPhone;
        } else if (device.ToLower().Contains("iphone")) {
            return IMobileSdkAdsUnityPlugin.AdType.SmartPhone;
        }

        // error 表示はされない。
        OmoteLog.Error("Invalid Device. : {0}", device);
        return IMobileSdkAdsUnityPlugin.AdType.SmartPhone;
    }

    private static Dictionary<string, int> tableCoords;
    private static Dictionary<string, int> tableExpandDirections;
    private static System.Action<int> reloadAdAction;
    /// <summary>
    /// View ids of ads shown since the last hide; show appends and hide clears.
    /// </summary>
    private static List<int> mImobileAdViewId = new List<int>();


    public static void show(string option, string position) {
        Params param = getShowParamForCurrentDevice();

        if (param == null || !param.isValid()) {
            OmoteLog.Error("imobile 用の設定が空か不正なため、広告を表示できません。");
            return;
        }

        OmoteLog.Info("IMobileSDK Option: {0}", option);
        OmoteLog.Info("IMobileSDK Publisher:{0} Media:{1} Spot:{2}", param.PublisherId, param.MediaId, param.SpotId);


        // 初期化
        IMobileSdkAdsUnityPlugin.registerInline(param.PublisherId, param.MediaId, param.SpotId);

        // 広告取得開始
        IMobileSdkAdsUnityPlugin.start(param.SpotId);

        // インライン広告表示
        int viewId = IMobileSdkAdsUnityPlugin.show(
            param.SpotId,
            getAdTypeForCurrentDevice(),
            getAlignPosition(position),
            getValignPosition(position));
        // Each call registers and shows again and appends a new id, so calling show twice leaves
        // two views for hide to make invisible.
        mImobileAdViewId.Add(viewId);
    }

    public static void hide() {
        // Views are only made invisible, then their ids are dropped.
        mImobileAdViewId.ForEach(id => {
            IMobileSdkAdsUnityPlugin.setVisibility(id, false);
        });
        mImobileAdViewId.Clear();
    }
}
