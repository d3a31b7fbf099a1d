// Stand-in for the ZDatabase plug-in: encrypted values kept as PlayerPrefs strings (AES-GCM, key from the SHA-256 of the given bytes; nonce and tag kept with the Base64 text).
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace ZDatabase {
	public class ZMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T current;

		public static T instance {
			get {
				if (current == null) {
					current = (T)FindObjectOfType(typeof(T));
					if (current == null) {
						GameObject go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(go);
						current = go.AddComponent<T>();
					}
				}
				return current;
			}
		}
	}

	public class ZDatabase : ZMonoSingleton<ZDatabase> {
		byte[] key = SHA256.HashData(new byte[0]);

		public void ChangeDBKey(byte[] bytes) {
			key = SHA256.HashData(bytes);
		}

		public void WriteEnc(string name, int value) { WriteEnc(name, value.ToString(CultureInfo.InvariantCulture)); }
		public void WriteEnc(string name, bool value) { WriteEnc(name, value ? "1" : "0"); }
		public void WriteEnc(string name, float value) { WriteEnc(name, value.ToString("R", CultureInfo.InvariantCulture)); }

		public void WriteEnc(string name, string value) {
			byte[] plain = Encoding.UTF8.GetBytes(value ?? "");
			byte[] all = new byte[28 + plain.Length];
			RandomNumberGenerator.Fill(all.AsSpan(0, 12));
			using (AesGcm aes = new AesGcm(key, 16)) {
				aes.Encrypt(all.AsSpan(0, 12), plain, all.AsSpan(28), all.AsSpan(12, 16));
			}
			PlayerPrefs.SetString(name, Convert.ToBase64String(all));
		}

		public int ReadEncInt(string name, int def) {
			return PlayerPrefs.HasKey(name) ? int.Parse(Decrypt(name), NumberStyles.Integer, CultureInfo.InvariantCulture) : def;
		}

		public bool ReadEncBool(string name, bool def) {
			if (!PlayerPrefs.HasKey(name)) return def;
			string s = Decrypt(name);
			if (s == "1") return true;
			if (s == "0") return false;
			throw new FormatException("not a bool: " + name);
		}

		public float ReadEncFloat(string name, float def) {
			return PlayerPrefs.HasKey(name) ? float.Parse(Decrypt(name), NumberStyles.Float, CultureInfo.InvariantCulture) : def;
		}

		public string ReadEncString(string name) {
			return PlayerPrefs.HasKey(name) ? Decrypt(name) : "";
		}

		string Decrypt(string name) {
			byte[] all = Convert.FromBase64String(PlayerPrefs.GetString(name));
			if (all.Length < 28) throw new CryptographicException("not encrypted data: " + name);
			byte[] plain = new byte[all.Length - 28];
			using (AesGcm aes = new AesGcm(key, 16)) {
				aes.Decrypt(all.AsSpan(0, 12), all.AsSpan(28), all.AsSpan(12, 16), plain);
			}
			return Encoding.UTF8.GetString(plain);
		}
	}
}
