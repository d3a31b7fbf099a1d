// Stand-in for the Unity engine: the Android Java bridge, on a device that is not there (calls do nothing and return the default).
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) => default;
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) => default;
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
