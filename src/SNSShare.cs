/*
 * Shares text, links and images from a Unity scene to social apps on Android. For Twitter and LINE
 * it builds android.intent.action.SEND intents aimed at each app's package. When AndroidBinding
 * reports the app is not installed, it opens a web share URL instead. Awake registers the first
 * instance in the static snsShare field and caches the UnityPlayer class and current activity in
 * static fields, which the posting coroutines use to start the chooser. Screenshot variants
 * capture the screen under a timestamped name, then wait for the file before calling the matching
 * image-sharing method.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class SNSShare : MonoBehaviour
{
	// GameObject for unity-android build
	private static AndroidJavaObject l_currentActivity = null;
	/// <summary>
	/// Holds the GameObject of the first SNSShare to wake. GetInstance reads its component, so
	/// GetInstance works only after some instance's Awake has run.
	/// </summary>
	public static GameObject snsShare = null;

	//! Android 定型呪文
	private static AndroidJavaObject l_unityPlayer = null;

	//! facebook

	private void AwakeFacebook()
	{
	}
	public void FacebookShare(string link,string linkName,string linkCaption,string linkDesc)
	{
	}
	public void FacebookShareWithImage(string link,string linkName,string linkCaption,string linkDesc, string filename)
	{
	}
	public void FacebookShareWithScreenshot(string link,string linkName,string linkCaption,string linkDesc)
	{
		var fileName = GetScreenshotImageName("screenshot", "png");
		Application.CaptureScreenshot(fileName);
		// The capture finishes later, so the file may not exist yet. ExecuteImageShare waits on
		// this absolute path before the share runs.
		string filePath = Application.persistentDataPath + "/" + fileName;
		StartCoroutine(ExecuteImageShare(
			// Share
			new SNSShareDelegate(delegate() { FacebookShareWithImage(link,linkName,linkCaption,linkDesc,filePath); }),
			// Path. Will wait until the file exists.
			filePath
			));
	}

	//! google+




	// google+初期化
	private void AwakeGooglePlus()
	{
	}
	//   Google+投稿
	// Args
	//   strText : テキスト
	//   strURL : URL文字列
	private void PostGooglePlus(string strText, string strUrl){
		// Fetches the current activity through UnityPlayer and passes it, with the text and URL,
		// to a static GooglePlusShare method of the named Java class. Nothing is called when
		// either lookup returns null.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		if( jc != null )
		{// UnityPlayerCompat
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			if( jo != null )
			{// Activity
				var pluginClass = new AndroidJavaClass("jp.dortedor.GooglePlusExtension");
				pluginClass.CallStatic("GooglePlusShare",jo,strText,strUrl);
				jo.Dispose();
			}
		}
	}
	// Google+投稿(画像付き)
	// Args
	//   strText : テキスト
	//   strURL : URL文字列
	//   strImage : 画像のフルパス(ファイル名も含む)
	private void PostGooglePlusWithImage(string strText, string strUrl, string strImage){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		if( jc != null )
		{// UnityPlayerCompat
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			if( jo != null )
			{// Activity
				var pluginClass = new AndroidJavaClass("jp.dortedor.GooglePlusExtension");
				pluginClass.CallStatic("GooglePlusShare",jo,strText,strUrl,strImage);
				jo.Dispose();
			}
		}
	}
	// Google+投稿
	// Args
	//   strText : テキスト
	//   strURL : URL文字列
	public void GooglePlusShare(string text, string url){
	}
	// Google+投稿(画像付き)
	// Args
	//   strText : テキスト
	//   strURL : URL文字列
	//   filename : 画像のフルパス(ファイル名も含む)
	public void GooglePlusShareWithImage(string text, string url, string filename){
	}
	
	public void GooglePlusShareWithScreenshot(string text, string url){
		var fileName = GetScreenshotImageName("screenshot","png");
		Application.CaptureScreenshot(fileName);
		string filePath = Application.persistentDataPath + "/" + fileName;
		StartCoroutine(ExecuteImageShare(
			// Share
			new SNSShareDelegate(delegate() { GooglePlusShareWithImage(text,url, filePath); }),
			// Path. Will wait until the file exists.
			filePath
			));
	}


	//!!! LINE


	void AwakeLine()
	{
		l_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		l_currentActivity = l_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}
	//! LINE構文を作る
	private static string lineUrl(string text, string url)
	{
		string lineText = text;
		string lineUrl = url;
		string finalString = lineText + " " + lineUrl;
		return "http://line.me/R/msg/text/?" + finalString;
	}
	
	private void PostLineMessageOrImageAndroidNative(string text,string filename) {
		// With LINE installed, the share goes through a native intent. A non-null filename sends
		// only the image and drops the text. Without LINE, the browser opens the web share URL
		// with the escaped text, and no image is shared.
		if (AndroidBinding.CheckInstalledPackage(l_currentActivity, "jp.naver.line.android")) {
			if(filename == null) {
				StartCoroutine(coPostLineMessageOrImageAndroidNative(text,null));
			}
			else {
				StartCoroutine(coPostLineMessageOrImageAndroidNative(null,filename));
			}
		} else {
			Application.OpenURL("http://line.me/R/msg/text/?" + WWW.EscapeURL(text));
		}
	}
	
	/// <summary>
	/// Builds and launches a SEND intent restricted to the LINE package after a one-second delay. A
	/// non-null message is sent as plain text and takes precedence. Otherwise a non-null imagePath
	/// is attached as a PNG file URI stream. With both null, the coroutine ends without launching
	/// anything.
	/// </summary>
	private System.Collections.IEnumerator coPostLineMessageOrImageAndroidNative(string message,string imagePath) {
		yield return new WaitForSeconds(1.0f);
		
		using(AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent")) {
			intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
			intent.Call<AndroidJavaObject>("setPackage", "jp.naver.line.android");
			
			if(message != null) {
				intent.Call<AndroidJavaObject>("setType", "text/plain");
				intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message);
			}
			
			else if(imagePath != null) {
				intent.Call<AndroidJavaObject>("setType", "image/png"); // for png.
				AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
				AndroidJavaObject file = new AndroidJavaObject("java.io.File", imagePath);
				intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri.CallStatic<AndroidJavaObject>("fromFile", file));
			}
			
			else {
				yield break;
			}
			
			// createChooser is a static Intent method, reached here through the instance. The
			// chooser gets an empty title, and the same LINE intent is also added under the
			// initial-intents key.
			AndroidJavaObject chooser = intent.CallStatic<AndroidJavaObject>("createChooser", intent, string.Empty);
			chooser.Call<AndroidJavaObject>("putExtra", "android.intent.extra.EXTRA_INITIAL_INTENTS", intent);
			// This uses the activity cached by AwakeTwitter, so LINE sharing depends on
			// AwakeTwitter having run, which Awake does before AwakeLine.
			t_currentActivity.Call("startActivity", chooser);
		}
	}
	
	//! LINE共有
	public void LineShare(string text, string url)
	{
		string finalText = text + " " + url;
		PostLineMessageOrImageAndroidNative(finalText, null);
	}

	//! LINE共有画像のみ
	public void LineShareOnlyImage(string filename)
	{
		PostLineMessageOrImageAndroidNative(null, filename);
	}

	public void LineShareOnlyScreenshot()
	{
		var fileName = GetScreenshotImageName("screenshot","png");
		Application.CaptureScreenshot(fileName);
		string filePath = Application.persistentDataPath + "/" + fileName;
		StartCoroutine(ExecuteImageShare(
			// Share
			new SNSShareDelegate(delegate() { LineShareOnlyImage(filePath); }),
			// Path. Will wait until the file exists.
			filePath
			));
	}

	//!!! LINE




	// Connect the Plugin object
	
	public static SNSShare GetInstance() {
		GameObject goInstance = SNSShare.snsShare;
		SNSShare snsInstance = goInstance.GetComponent<SNSShare>();
		return snsInstance;
	}
	
	private void Awake()
	{
		// The first instance claims the static slot. Later instances are destroyed and return
		// before the Awake methods run, so the static Android handles are set only by the first
		// instance.
		if( snsShare == null )
			snsShare = this.gameObject;
		else {
			GameDataManager.LogWarning("Duplicate SNSShare GameObject!!!");
			Destroy(this.gameObject);
			return;
		}
		
		AwakeTwitter();
		AwakeLine();
		AwakeGooglePlus();
		AwakeFacebook();
	}

	
	private void Start()
	{
		
	}
	
	private void OnGUI()
	{
		
	}
	// Executed after saved the screenshot image.
	private IEnumerator ExecuteImageShare(SNSShareDelegate action, string filePath)
	{
		// Polls once per frame with no timeout. If the screenshot file never appears, the
		// coroutine keeps waiting and the share action never runs.
		while( !File.Exists( filePath ) ) {
			yield return null;
		}

		action();
	}
	
	// Get screenshot Image Name.
	private string GetScreenshotImageName(string baseName, string extension) {
		// Uses local time to the second. So ("screenshot", "png") yields "screenshot_", then 14
		// digits, then ".png". Two captures within the same second get the same name.
		var now = DateTime.Now.ToString("yyyyMMddHHmmss");

		return baseName + "_" + now + "." + extension;
	}
	
	
	
	
	// Android 定型呪文
	private static AndroidJavaObject t_unityPlayer = null;
	private static AndroidJavaObject t_currentActivity = null;
	
	
	// twitter初期化
	private void AwakeTwitter()
	{
		t_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		t_currentActivity = t_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}
	//! Twitter構文を作る
	private static string twitterUrl(string text, string url, string tags)
	{
		string twitterText = text;
		string twitterUrl = url;
		string twitterTags = tags;
		// Each part is URL-escaped separately and placed in the text, url and hashtags query
		// parameters of the tweet intent URL.
		return "http://twitter.com/intent/tweet?text=" + WWW.EscapeURL( twitterText ) + "&url=" + WWW.EscapeURL( twitterUrl )
			+ "&hashtags=" + WWW.EscapeURL( twitterTags );
	}
	// Twitter投稿処理(Android)
	// Args
	//		text : テキスト
	//		filename : 画像ファイル絶対パス(nullなら無添付)
	//		調査結果 / Twitter投稿部分で、shareIntent.setPackage("com.twitter.android")、にしないとアプリが起動しない。
	private void PostTweetWithImageAndroidNative(string text,string filename) {
		// The 140-character limit applies to the whole composed string, including the URL and
		// hashtags added by the public share methods. Empty or longer text is logged, and nothing
		// is shared, not even through the web fallback.
		if (string.IsNullOrEmpty(text) || text.Length > 140) {
			GameDataManager.Log(string.Format("PostTweet - text[{0}] is empty or too long.", text));
			return;
		}
		// With the Twitter app installed, the native intent is used with or without an image.
		// Otherwise the web intent URL carries only the escaped text, and any image is not shared.
		if (AndroidBinding.CheckInstalledPackage(t_currentActivity, "com.twitter.android")) {
			if(filename == null) {
				StartCoroutine(coPostTweetWithImageAndroidNative(text,null));
			}
			else {
				StartCoroutine(coPostTweetWithImageAndroidNative(text,filename));
			}
		} else {
			Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text));
		}
	}
	// Twitter投稿処理(Android)
	// Args
	//		message : テキスト
	//		imagePath : 画像ファイル絶対パス(nullなら無添付)
	private System.Collections.IEnumerator coPostTweetWithImageAndroidNative(string message,string imagePath) {
		yield return 0;
		
		using(AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent")) {
			intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
			intent.Call<AndroidJavaObject>("setPackage", "com.twitter.android");
			// The type stays text/plain even when an image stream is attached. Unlike the LINE
			// coroutine, text and image go together in one intent. With both null, an empty send
			// is still launched.
			intent.Call<AndroidJavaObject>("setType", "text/plain");
			if (message != null) {
				intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message); // テキスト.
			}
			if(imagePath != null) {
				// テキストがあってもシェア可能.
				AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
				AndroidJavaObject file = new AndroidJavaObject("java.io.File", imagePath);
				intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri.CallStatic<AndroidJavaObject>("fromFile", file)); // 画像.
			}
			// Wraps the Twitter-targeted intent in a chooser the same way as the LINE path, then
			// starts it from t_currentActivity.
			AndroidJavaObject chooser = intent.CallStatic<AndroidJavaObject>("createChooser", intent, string.Empty);
			chooser.Call<AndroidJavaObject>("putExtra", "android.intent.extra.EXTRA_INITIAL_INTENTS", intent);
			t_currentActivity.Call("startActivity", chooser);
		}
	}
	// Twitter投稿
	// Args
	//		text : テキスト
	//		url : URL文字列
	//		tags : ハッシュタグ文字列
	public void TwitterShare(string text, string url, string tags){
		// tags must be non-null. Each comma-separated piece becomes a hashtag: ("Hi", "x.jp",
		// "a,b") gives "Hi x.jp #a #b ". An empty tags string still adds a lone "#".
		string[] arrTags = tags.Split(","[0]);
		string share = text + " " + url + " ";
		foreach( var strTag in arrTags ){
			share += "#" + strTag + " ";
		}
		PostTweetWithImageAndroidNative(share,null);
	}
	
	// Twitter投稿(画像添付)
	// Args
	//		text : テキスト
	//		url : URL文字列
	//		tags : ハッシュタグ文字列
	//		filename : 画像ファイル(フルパス)
	public void TwitterShareWithImage(string text, string url, string tags, string filename){
		// Composes the same text as TwitterShare and passes the image path along, so text and
		// image are posted together.
		string[] arrTags = tags.Split(","[0]);
		string share = text + " " + url + " ";
		foreach( var strTag in arrTags ){
			share += "#" + strTag + " ";
		}
		PostTweetWithImageAndroidNative(share,filename);
	}
	
	
	// Twitter投稿(ゲーム内スクリーンショット撮影して自動添付)
	// Args
	//		text : テキスト
	//		url : URL文字列
	//		tags : ハッシュタグ文字列
	public void TwitterShareWithScreenshot(string text, string url, string tags){
		var fileName = GetScreenshotImageName("screenshot","png");
		Application.CaptureScreenshot(fileName);
		string filePath = Application.persistentDataPath + "/" + fileName;
		StartCoroutine(ExecuteImageShare(
			// Share
			new SNSShareDelegate(delegate() { TwitterShareWithImage(text,url, tags, filePath); }),
			// Path. Will wait until the file exists.
			filePath
			));
	}
}
