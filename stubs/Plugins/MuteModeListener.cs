// Stand-in for Garvevik's MuteModeListener plug-in (silent-mode switch): ringer normal, no headset until the host flips them; listeners are told.
using UnityEngine;

namespace Garvevik {
	public class MuteModeListener : MonoBehaviour {
		public enum HeadsetMode { NONE, HEADSET }
		public enum SoundMode { NORMAL, SILENT }
		public delegate void HeadsetModeChangeListener(HeadsetMode mode);
		public delegate void RingerModeChangeListener(SoundMode mode);

		HeadsetModeChangeListener headsetListener;
		RingerModeChangeListener ringerListener;

		public void registerHeadsetModeChangeListener(HeadsetModeChangeListener listener) { headsetListener = listener; }
		public void registerRingerModeChangeListener(RingerModeChangeListener listener) { ringerListener = listener; }
		static SoundMode ringer = SoundMode.NORMAL;
		static HeadsetMode headset = HeadsetMode.NONE;

		public static SoundMode GetSilentModeRealtime() { return ringer; }
		public static HeadsetMode CheckHeadsetMode() { return headset; }
		public static bool CheckSilentMode() { return ringer != SoundMode.NORMAL; }

		// The device's part: the silent switch is flipped, a headset is plugged in or out.
		public void SetSilent(bool silent) {
			ringer = silent ? SoundMode.SILENT : SoundMode.NORMAL;
			if (ringerListener != null) ringerListener(ringer);
		}
		public void SetHeadset(bool plugged) {
			headset = plugged ? HeadsetMode.HEADSET : HeadsetMode.NONE;
			if (headsetListener != null) headsetListener(headset);
		}
	}
}
