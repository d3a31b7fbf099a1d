// Stand-in for the i-mobile ad SDK plug-in: no ads are fetched; each show gives a new view id whose visibility is kept and printed.
using System.Collections.Generic;

public static class IMobileSdkAdsUnityPlugin {
	public enum AdType { SmartPhone }
	public enum AdAlignPosition { LEFT, CENTER, RIGHT }
	public enum AdValignPosition { TOP, MIDDLE, BOTTOM }

	static readonly Dictionary<string, string[]> spots = new Dictionary<string, string[]>();
	static readonly HashSet<string> started = new HashSet<string>();
	static readonly Dictionary<int, bool> views = new Dictionary<int, bool>();
	static int lastViewId;

	public static void registerInline(string publisherId, string mediaId, string spotId) { spots[spotId] = new[] { publisherId, mediaId }; }
	public static void start(string spotId) { started.Add(spotId); }

	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign) {
		views[++lastViewId] = true;
		System.Console.Out.WriteLine("device: i-mobile ad " + lastViewId + " shown, spot " + spotId + " " + valign + " " + align);
		return lastViewId;
	}

	public static void setVisibility(int viewId, bool visible) {
		views[viewId] = visible;
		System.Console.Out.WriteLine("device: i-mobile ad " + viewId + (visible ? " shown" : " hidden"));
	}
}
