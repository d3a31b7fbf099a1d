// Stand-in for the Unity engine: the Android Java bridge, on a device that is not there (calls are printed and return the default).
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		string name;
		public AndroidJavaObject(string className, params object[] args) { name = className.Substring(className.LastIndexOf('.') + 1); }
		// The device prints each call that it receives (`device: Class.method args`); an object that a
		// static call returns (an ad view, say) is named after that call.
		string Sent(string methodName, object[] args) {
			string call = name + "." + methodName;
			foreach (object a in args) if (a != null && !(a is AndroidJavaObject)) call += " " + a;
			Console.Out.WriteLine("device: " + call);
			return call;
		}
		public void Call(string methodName, params object[] args) => Sent(methodName, args);
		public T Call<T>(string methodName, params object[] args) {
			Sent(methodName, args);
			return default;
		}
		public void CallStatic(string methodName, params object[] args) => Sent(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) {
			string call = Sent(methodName, args);
			if (typeof(T) != typeof(AndroidJavaObject)) return default;
			var returned = new AndroidJavaObject("");
			returned.name = "(" + call + ")";
			return (T)(object)returned;
		}
		public T Get<T>(string fieldName) => default;
		public T GetStatic<T>(string fieldName) => default;
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI {
		public static int AttachCurrentThread() => 0;
		public static int PushLocalFrame(int capacity) => 0;
		public static IntPtr PopLocalFrame(IntPtr result) => IntPtr.Zero;
	}
}
