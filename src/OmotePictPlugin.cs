/*
 * Opens the Android camera roll or camera through a cached Java class and passes the chosen image
 * path back. callCameraroll and callCamera call into that class with the current Unity activity
 * and store one pending callback. callbackForCallCameraroll, an instance method, reports success
 * with a non-empty path or failure with null, then clears that callback.
 */
using UnityEngine;
using System;

/// <summary>Omote pict plugin.<summary>
public class OmotePictPlugin : MonoBehaviour {

    /// <summary>callback delegate.</summary>
    public delegate void callbackDelegate(bool result, String path);

    #region fields

    /// <summary>cameraroll callback delegate</summary>
    private static callbackDelegate appCallbackForCallCameraroll;

    /// <summary>OmotenashiUnityPictureActivity</summary>
    private static AndroidJavaClass SharedExtendActivity = null;

    #endregion

    /// <summary>call cameraroll.<summary>
    public static bool callCameraroll(callbackDelegate callback) {
        bool retVal = false;
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"); 
        retVal = getJavaExtendActivity().CallStatic<bool>("callCameraroll", activity);
        // Only one callback is kept, and callCamera shares the same slot, so a second call
        // replaces the first before it is answered.
        appCallbackForCallCameraroll = callback;
        return retVal;
    }

    /// <summary>cameraroll callback method.<summary>
    public void callbackForCallCameraroll(string path) {
        if (appCallbackForCallCameraroll != null) {
            if (path != null && !path.Equals(string.Empty)) {
                appCallbackForCallCameraroll(true, path);
            } else {
                appCallbackForCallCameraroll(false, null);
            }
            // Clearing after the call means a repeated callback from the Java side is ignored.
            appCallbackForCallCameraroll = null;
        }
    }

    /// <summary>call camera.<summary>
    public static bool callCamera(callbackDelegate callback) {
        bool retVal = false;
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"); 
        retVal = getJavaExtendActivity().CallStatic<bool>("callCamera", activity);
        appCallbackForCallCameraroll = callback;
        return retVal;
    }

    /// <summary>get OmotenashiUnityPictureActivity.<summary>
    private static AndroidJavaClass getJavaExtendActivity() {
        // The Java class handle is created on first use and reused afterward.
        if (SharedExtendActivity == null) {
            SharedExtendActivity = new AndroidJavaClass("jp.cygames.omotenashiunity.picture.OmotenashiUnityPictureActivity");
        }
        return SharedExtendActivity;
    }
}
