// Stand-in for the Kamcord plug-in (video recording and sharing): records nothing, keeps settings, prints its views and raises their events at once.
using System;
using UnityEngine;

public class Kamcord : MonoBehaviour {
	public enum ShareTarget { Twitter, YouTube, NicoNico, KamcordNotifications, TWITTER, YOUTUBE, FACEBOOK, NICONICO }
	public enum YouTubeVideoCategory { Games, GAMING }

	public static event Action kamcordViewDidNotAppear;
	public static event Action kamcordViewDidAppear;
	public static event Action kamcordViewWillDisappear;
	public static event Action kamcordWatchViewDidAppear;
	public static event Action kamcordWatchViewWillDisappear;
	public static event Action adjustAndroidWhitelist;
	public static event Action<bool> isEnabledChanged;

	static bool recording, paused, logging, hasClip, disabled;
	static ShareTarget[] shareTargets;
	static string nicoKey, nicoSecret, videoTitle, facebookDescription, youTubeDescription, youTubeTags, defaultTweet, nicoDescription, blacklisted;
	static YouTubeVideoCategory youTubeCategory;

	/// <summary>
	/// Enabled until SetEnabled(false) is called, whatever the device; the real plug-in reports
	/// false on devices or OS versions that cannot record.
	/// </summary>
	public static bool IsEnabled() { return !disabled; }
	public static string GetDisabledReason() { return disabled ? "device not supported" : ""; }
	public static void StartRecording() {
		recording = true;
		paused = false;
		Console.Out.WriteLine("Kamcord: recording");
	}
	public static void StopRecording() {
		if (recording) Console.Out.WriteLine("Kamcord: recording stopped");
		hasClip |= recording;
		recording = false;
		paused = false;
	}

	// The device's part: the service turns unsupported (or supported again) and says so.
	public static void SetEnabled(bool enabled) {
		disabled = !enabled;
		if (isEnabledChanged != null) isEnabledChanged(enabled);
	}
	public static void Pause() { paused = recording; }
	public static void Resume() { paused = false; }

	// The share view opens on the last clip, showing the texts set for it; with no clip it does not appear.
	public static void ShowView() {
		if (!hasClip) {
			Console.Out.WriteLine("Kamcord: no video to share");
			if (kamcordViewDidNotAppear != null) kamcordViewDidNotAppear();
			return;
		}
		Console.Out.WriteLine("Kamcord: share view \"" + videoTitle + "\" tweet \"" + defaultTweet + "\" YouTube \"" + youTubeDescription + "\"");
		if (kamcordViewDidAppear != null) kamcordViewDidAppear();
		if (kamcordViewWillDisappear != null) kamcordViewWillDisappear();
	}

	public static void ShowWatchView() {
		Console.Out.WriteLine("Kamcord: watch view");
		if (kamcordWatchViewDidAppear != null) kamcordWatchViewDidAppear();
		if (kamcordWatchViewWillDisappear != null) kamcordWatchViewWillDisappear();
	}

	public static void BlacklistDevice(string device) { blacklisted = device; }
	public static void SetLoggingEnabled(bool enabled) { logging = enabled; }
	public static void SetShareTargets(params ShareTarget[] targets) { shareTargets = targets; }
	public static void SetNicoNicoDeveloperCredentials(string key, string secret) { nicoKey = key; nicoSecret = secret; }
	public static void SetVideoTitle(string title) { videoTitle = title; }
	public static void SetFacebookDescription(string description) { facebookDescription = description; }
	public static void SetYouTubeSettings(string description, string tags) { youTubeDescription = description; youTubeTags = tags; }
	public static void SetYouTubeVideoCategory(YouTubeVideoCategory category) { youTubeCategory = category; }
	public static void SetDefaultTweet(string tweet) { defaultTweet = tweet; }
	public static void SetDefaultNicoNicoDescription(string description) { nicoDescription = description; }
}
