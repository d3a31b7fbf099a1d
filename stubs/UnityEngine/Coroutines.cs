// Stand-in for the Unity engine: yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, ResourceRequest).
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal bool done;
		internal int frame;
		internal float until;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction { }

	public class ResourceRequest : AsyncOperation {
		public Object asset { get; }
		/// <summary>
		/// Loaded at once, before the request exists; Unity loads it in the background.
		/// </summary>
		internal ResourceRequest(Object asset) { this.asset = asset; }
	}
}
