/*
 * Formats messages with string.Format and sends them to the Unity console only in debug builds;
 * the Unless variants log only when the assertion is false, so release builds skip both the
 * formatting and the output.
 */
using UnityEngine;

internal class OmoteLog {

	public static void Info(string text, params object[] args){
		if(Debug.isDebugBuild){
			Debug.Log(string.Format(text,args));
		}
	}

	public static void Warn(string text, params object[] args){
		if(Debug.isDebugBuild){
			Debug.LogWarning(string.Format(text,args));
		}
	}

	public static void WarnUnless(bool assertion, string text, params object[] args){
		if(Debug.isDebugBuild && !assertion){
			Debug.LogWarning(string.Format(text,args));
		}
	}

	public static void Error(string text, params object[] args){
		if(Debug.isDebugBuild){
			Debug.LogError(string.Format(text,args));
		}
	}

	public static void ErrorUnless(bool assertion, string text, params object[] args){
		if(Debug.isDebugBuild && !assertion){
			Debug.LogError(string.Format(text,args));
		}
	}
}
