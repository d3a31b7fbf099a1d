/*
 * Turns a UIButton's click callbacks into press-time callbacks. Awake moves onClick into onPress.
 * OnPress then runs onPress after 0.05 real seconds, or runs onRelease at once, and the static
 * current field blocks overlapping presses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;     // 追加

public class ButtonPress : MonoBehaviour
{
	public static ButtonPress current;
	private UIButton button;                  // イベントを受け取るボタン
	public List<EventDelegate> onPress = new List<EventDelegate>();     // 押下時のイベントデリゲート
	public List<EventDelegate> onRelease = new List<EventDelegate>();     // 解放時のイベントデリゲート

	//------------------------------------------------------------------------------
	/*
	 * 起動
	 */
	public void Awake()
	{
		button = GetComponent<UIButton>();

		// Runs only when onPress is empty, so press delegates set in the inspector win and onClick
		// is left untouched.
		if( button != null && onPress.Count == 0 )
		{   // 押下時のイベントが登録されていなかったら
			// ボタンの押下時に設定されたコールバックを細工する用に退避させる
			onPress = button.onClick;
			button.onClick = new List<EventDelegate>();
		}
	}

	//------------------------------------------------------------------------------
	/*
	 * 押下イベントハンドラ
	 */
	private void OnPress(bool pressed)
	{
		if( button != null && button.enabled == false )
		{
			return;
		}
		// A release that arrives during the 0.05 s wait is dropped, even this button's own, and
		// its onRelease never runs.
		if( current != null )
		{
			return;
		}
		current = this;

		if( pressed )
		{
			GameDataManager.Log ("onPress");
			StartCoroutine("runOnPress");
		}
		else
		{
			EventDelegate.Execute( onRelease );
			current = null;
		}
	}

	//------------------------------------------------------------------------------
	/*
	 * 押下時
	 */
	IEnumerator runOnPress()
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(.05f));
		EventDelegate.Execute( onPress );
		current = null;
	}
}
