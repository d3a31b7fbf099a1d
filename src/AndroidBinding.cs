/*
 * Checks whether an Android package is installed by asking the current activity's PackageManager
 * for all installed applications and comparing each entry's packageName with the requested name.
 * CheckInstalledPackage calls GetPackageName once per index. Both methods wrap their JNI calls in
 * their own local reference frame. Both log failures through GameDataManager, aliased as Debug,
 * instead of throwing.
 */
using System;
using UnityEngine;
using Debug=GameDataManager;

/// <summary>
/// ■Android固有の処理まとめ(リリース対策、パッケージインストールチェック等)
/// </summary>
public static class AndroidBinding {
	/// <summary>
	/// パッケージ名取得
	/// </summary>
	/// <returns>パッケージ名</returns>
	/// <param name="joApplicationInfoList">ApplicationInfoリスト</param>
	/// <param name="index">当該Index</param>
	private static string GetPackageName(AndroidJavaObject joApplicationInfoList, int index) {
		string packageName = string.Empty;
		
		AndroidJNI.AttachCurrentThread();
		// A nested frame for each list element releases that element's ApplicationInfo reference
		// on every iteration, so a long list does not pile up local references in the caller's
		// frame.
		AndroidJNI.PushLocalFrame(0);
		
		try {
			using (var joApplicationInfo = joApplicationInfoList.Call<AndroidJavaObject>("get", index)) {
				// パッケージ名取得
				packageName = joApplicationInfo.Get<string>("packageName");
			}
		} 
		catch(System.Exception e) {
			Debug.Log(e);
			// Returning an empty string on failure makes the caller treat this entry as not
			// matching and move on.
			return string.Empty;
		}
		finally {
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}
		return packageName;
	}
	
	/// <summary>
	/// 指定されたパッケージ名でインストール済みか確認する
	/// </summary>
	/// <returns><c>true</c>指定パッケージインストール済み<c>false</c>指定パッケージ未インストール</returns>
	/// <param name="currentActivity">Current activity</param>
	/// <param name="packageName">パッケージ名</param>
	public static bool CheckInstalledPackage(AndroidJavaObject currentActivity, string packageName) {

		bool result = false;
		
		// スレッドのアタッチと、ネイティブスタックの開始
		AndroidJNI.AttachCurrentThread ();
		AndroidJNI.PushLocalFrame(0);
		
		try {
			using ( var pm = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {
				using(AndroidJavaObject joApplicationInfoList = pm.Call<AndroidJavaObject>("getInstalledApplications", 0)){
					int listCount = joApplicationInfoList.Call<int>("size");
					for(int i = 0 ; i < listCount ; i++) {
						// パッケージ名取得
						string installedPackageName = AndroidBinding.GetPackageName(joApplicationInfoList, i);
						
						// パッケージ名の検索
						if(!string.IsNullOrEmpty( installedPackageName) && packageName.Equals(installedPackageName)) {
							result = true;
							break;
						}
					}
				}
			}
		}
		catch(Exception ex) {
			Debug.Log(ex.Message);
		}
		finally {
			// ネイティブスタックの終了
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}
		
		// This is false both when no entry matches and when any JNI call inside the scan threw.
		return result;
	}
}
