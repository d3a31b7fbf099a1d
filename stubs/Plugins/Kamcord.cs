// Stand-in for the Kamcord plug-in (video recording and sharing): records nothing, keeps settings, raises its view events at once.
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

	static bool recording, paused, logging;
	static ShareTarget[] shareTargets;
	static string nicoKey, nicoSecret, videoTitle, facebookDescription, youTubeDescription, youTubeTags, defaultTweet, nicoDescription, blacklisted;
	static YouTubeVideoCategory youTubeCategory;

	public static bool IsEnabled() { return true; }
	public static string GetDisabledReason() { return ""; }
	public static void StartRecording() { recording = true; paused = false; }
	public static void StopRecording() { recording = false; paused = false; }
	public static void Pause() { paused = recording; }
	public static void Resume() { paused = false; }

	public static void ShowView() {
		if (kamcordViewDidAppear != null) kamcordViewDidAppear();
		if (kamcordViewWillDisappear != null) kamcordViewWillDisappear();
	}

	public static void ShowWatchView() {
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
