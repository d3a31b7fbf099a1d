// Stand-in for Garvevik's MuteModeListener plug-in (silent-mode switch): ringer normal, no headset; listeners are kept, never called.
using UnityEngine;

namespace Garvevik {
	public class MuteModeListener : MonoBehaviour {
		public enum HeadsetMode { NONE, HEADSET }
		public enum SoundMode { NORMAL, SILENT, VIBRATE }
		public delegate void HeadsetModeChangeListener(HeadsetMode mode);
		public delegate void RingerModeChangeListener(SoundMode mode);

		HeadsetModeChangeListener headsetListener;
		RingerModeChangeListener ringerListener;

		public void registerHeadsetModeChangeListener(HeadsetModeChangeListener listener) { headsetListener = listener; }
		public void registerRingerModeChangeListener(RingerModeChangeListener listener) { ringerListener = listener; }
		public static SoundMode GetSilentModeRealtime() { return SoundMode.NORMAL; }
		public static HeadsetMode CheckHeadsetMode() { return HeadsetMode.NONE; }
		public static bool CheckSilentMode() { return false; }
	}
}
