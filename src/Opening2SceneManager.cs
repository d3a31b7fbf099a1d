/*
 * Shows one randomly chosen category-1 conversation from GameDataManager.eventTxtTable: setViews
 * groups rows by txtNum, picks a group, and after half a second showMessage opens MessageWindow
 * with the first page's name, text, font size and face sprite. Each tap pages forward with a sound
 * and tap particle; a tap on the last page fades to MainMenuScene, and Escape returns to
 * TitleScene, both removing the banner shown in Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class Opening2SceneManager : MonoBehaviour
{
	public GameObject bg1;
	public GameObject bg2;
	public GameObject girl;
	public GameObject MessageWindow;
	public GameObject messageLabel;
	public GameObject messageNameLabel;
	public GameObject messageButton;
	private EventTxtData[] messages;
	private int pageNo;
	private int fontS = 40, fontM = 72, fontL = 168;
	
	private void Start ()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_gunma_02");
		GameDataManager.mainMenuNum = 0;
		GameDataManager.getSaveData();
		MessageWindow.SetActive(false);
		setViews();
		showAdd();
	}

	private void setViews(){
		ArrayList txts = new ArrayList ();
		EventTxtData[] evData = GameDataManager.eventTxtTable;
		int category = 1;
		for (int i = 0; i< evData.Length; i++) {
			if(evData[i].category == category){//1:オープニング２の時
				int txtNum = evData[i].txtNum;
				ArrayList group = new ArrayList ();
				for (int j = i; j<evData.Length; j++) {
					if(evData[j].txtNum == txtNum && evData[j].category == category){
						group.Add(evData[j]);
						i = j;
					}
				}
				txts.Add(group);
			}
		}
		// Random.Range with int arguments excludes the upper bound, so with 3 groups the index is
		// 0, 1 or 2; the table needs at least one category-1 row.
		ArrayList nowArray = (ArrayList)txts[UnityEngine.Random.Range(0, txts.Count)];
		messages = (EventTxtData[])nowArray.ToArray(typeof(EventTxtData));
		pageNo = 0;
		this.Invoke("showMessage", 0.5f);
	}
	
	private void showMessage() {
		MessageWindow.SetActive(true);
		messageNameLabel.GetComponent<UILabel>().text = messages [pageNo].txtName;
		messageLabel.GetComponent<UILabel>().text = messages[pageNo].message;
		switch (messages[pageNo].fontNum) {
			case 1:
				messageLabel.GetComponent<UILabel>().fontSize = fontS;
				break;
			case 2:
				messageLabel.GetComponent<UILabel>().fontSize = fontM;
				break;
			case 3:
				messageLabel.GetComponent<UILabel>().fontSize = fontL;
				break;
			}
		// A single-page group hides messageButton as soon as its page is shown.
		if (messages.Length == 1) 
			messageButton.SetActive(false);
		// The face is set from cg for every page, with no check for "0".
		girl.transform.FindChild ("face").GetComponent<UISprite> ().spriteName = messages [pageNo].cg;
	}
	
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && SingletonMonoBehaviour<FadeManager>.Instance.isFading == false){
			SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("TitleScene", 0.25f);
			removeAdd();
			return;
		}
	}

	public void pushMessageWindow() //for UIButton On Push
	{
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading == true)
			return;	
		if (pageNo + 1 < messages.Length) {
			//next Page
			SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
			FindObjectOfType<TapParticle>().pushButton();
			++ pageNo;
			messageNameLabel.GetComponent<UILabel>().text = messages [pageNo].txtName;
			messageLabel.GetComponent<UILabel>().text = messages [pageNo].message;
			girl.transform.FindChild ("face").GetComponent<UISprite> ().spriteName = messages [pageNo].cg;
				switch (messages[pageNo].fontNum) {
				case 1:
					messageLabel.GetComponent<UILabel>().fontSize = fontS;
					break;
				case 2:
					messageLabel.GetComponent<UILabel>().fontSize = fontM;
					break;
				case 3:
					messageLabel.GetComponent<UILabel>().fontSize = fontL;
					// Only pages reached by tapping play the bomb sound for fontNum 3; the first
					// page does not.
					SingletonMonoBehaviour<SoundManager>.Instance.runSE(SingletonMonoBehaviour<SoundManager>.Instance.bombAudioClip);
					break;
				}
		} else if(pageNo + 1 == messages.Length){
			//next Scene
			SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
			FindObjectOfType<TapParticle>().pushButton();
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("MainMenuScene", 1.5f);
			removeAdd();
		}
	}
	
	private void showAdd(){
		OmoteManager.ShowBanner();
	}
	
	private void removeAdd(){
		OmoteManager.RemoveAds();
	}
}
