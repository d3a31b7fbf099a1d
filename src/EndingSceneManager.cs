/*
 * Runs a two-part ending conversation built from the category-2 rows of
 * GameDataManager.eventTxtTable, grouped by txtNum. Group 0 appears in MessageWindow with a
 * speaker name and a face sprite; the first tap hides the window, slides the girl off to the left
 * and switches to group 1, whose pages show in messageLabel2 with a fade-in. After the last page
 * of group 1, or when a TweenAlpha calls finishEnd, the scene fades to Ending3Scene and the banner
 * is removed.
 */
using System.Collections;
using UnityEngine;

public class EndingSceneManager : MonoBehaviour
{
	public GameObject bg1;
	public GameObject bg2;
	public GameObject girl;
	public GameObject MessageWindow;
	public GameObject messageLabel;
	public GameObject messageNameLabel;
	public GameObject messageButton;
	public GameObject messageLabel2;
	private ArrayList txts;
	private EventTxtData[] messages;
	private int txtNo;
	private int pageNo;
	private int fontS = 50, fontM = 65, fontL = 168;
	
	private void Start ()
	{
		GameDataManager.Log("Ending");
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_gunma_02");
		MessageWindow.SetActive(false);
		GameDataManager.mainMenuNum = 0;
		GameDataManager.getSaveData();
		setViews();
		showAdd();
	}
	
	private void setViews ()
	{
		float bgWidth = bg2.GetComponent<UIWidget> ().localSize.x;
		// The tween ends one full background width to the left; with a width of 1080 it finishes
		// at x = -1080.
		girl.GetComponent<TweenPosition> ().to.x = -bgWidth;
		txts = new ArrayList ();
		EventTxtData[] evData = GameDataManager.eventTxtTable;
		int category = 2;
		for (int i = 0; i< evData.Length; i++) {
			if (evData [i].category == category) {//2:おまけパートの時
				int txtNum = evData [i].txtNum;
				ArrayList group = new ArrayList ();
				for (int j = i; j<evData.Length; j++) {
					if (evData [j].txtNum == txtNum && evData [j].category == category) {
						group.Add (evData [j]);
						i = j;
					}
				}
				txts.Add (group);
			}
		}
		pageNo = 0;
		txtNo = 0;
		ArrayList nowArray = (ArrayList)txts [txtNo];
		messages = (EventTxtData[])nowArray.ToArray (typeof(EventTxtData));
		// The window stays hidden from Start until this delayed call half a second later.
		this.Invoke ("showMessage", 0.5f);
	}

	private void showMessage() {
		MessageWindow.SetActive (true);
				messageNameLabel.GetComponent<UILabel>().text = messages [pageNo].txtName;
				messageLabel.GetComponent<UILabel>().text = messages [pageNo].message;
				// In this method fontNum 3 also plays the bomb sound; the messageLabel2 pages
				// below only set the size.
				switch (messages[pageNo].fontNum) {
				case 1:
					messageLabel.GetComponent<UILabel>().fontSize = fontS;
					break;
				case 2:
					messageLabel.GetComponent<UILabel>().fontSize = fontM;
					break;
				case 3:
					messageLabel.GetComponent<UILabel>().fontSize = fontL;
					SingletonMonoBehaviour<SoundManager>.Instance.runSE(SingletonMonoBehaviour<SoundManager>.Instance.bombAudioClip);
					break;
				}
				if (messages [pageNo].cg != "0")//表情変換ならば表情を変更する
					girl.transform.FindChild ("face").GetComponent<UISprite> ().spriteName = messages [pageNo].cg;
	}

	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && SingletonMonoBehaviour<FadeManager>.Instance.isFading == false){
			return;
		}
	}

	public void pushMessageWindow() //for UIButton On Push
	{
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading == true)
			return;
		// The first tap always comes here, so only page 0 of group 0 is ever shown; txts must hold
		// at least two groups for index 1.
		if (pageNo == 0 && txtNo == 0) {
			SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
			FindObjectOfType<TapParticle>().pushButton();
			girl.GetComponent<TweenPosition> ().PlayForward ();
			MessageWindow.SetActive (false);
			txtNo = 1;
			// messages is replaced, so pageNo and the checks below now refer to group 1.
			ArrayList nowArray = (ArrayList)txts [txtNo];
			messages = (EventTxtData[])nowArray.ToArray (typeof(EventTxtData));
			pageNo = 0;
			messageLabel2.GetComponent<UILabel> ().text = messages [pageNo].message;
			switch (messages[pageNo].fontNum) {
			case 1:
				messageLabel2.GetComponent<UILabel>().fontSize = fontS;
				break;
			case 2:
				messageLabel2.GetComponent<UILabel>().fontSize = fontM;
				break;
			case 3:
				messageLabel2.GetComponent<UILabel>().fontSize = fontL;
				break;
			}
			if (messages [pageNo].cg != "0")//表情変換ならば表情を変更する
				girl.transform.FindChild ("face").GetComponent<UISprite> ().spriteName = messages [pageNo].cg;
			// Played without a reset here, while later pages below reset the tween before
			// replaying it.
			messageLabel2.GetComponent<TweenAlpha> ().PlayForward ();
		} else if (pageNo + 1 < messages.Length) {
			//next Page
			++pageNo;
			messageLabel2.GetComponent<UILabel> ().text = messages [pageNo].message;
			switch (messages[pageNo].fontNum) {
			case 1:
				messageLabel2.GetComponent<UILabel>().fontSize = fontS;
				break;
			case 2:
				messageLabel2.GetComponent<UILabel>().fontSize = fontM;
				break;
			case 3:
				messageLabel2.GetComponent<UILabel>().fontSize = fontL;
				break;
			}
			if (messages [pageNo].cg != "0")//表情変換ならば表情を変更する
				girl.transform.FindChild ("face").GetComponent<UISprite> ().spriteName = messages [pageNo].cg;
			messageLabel2.GetComponent<TweenAlpha> ().ResetToBeginning ();
			messageLabel2.GetComponent<TweenAlpha> ().PlayForward ();
		} else {
			//next Scene
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Ending3Scene", 1.0f);
			SingletonMonoBehaviour<SoundManager>.Instance.fadeOutBGM (1f);
			removeAdd();
		}
	}

	public void finishEnd () //Called By TweenAlpha
	{
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Ending3Scene", 1.0f);
		SingletonMonoBehaviour<SoundManager>.Instance.fadeOutBGM (1f);
		removeAdd();
	}
	
	private void showAdd(){
		OmoteManager.ShowBanner();
	}
	
	private void removeAdd(){
		OmoteManager.RemoveAds();
	}
}
