/*
 * Opens the game with one randomly chosen category-0 conversation from
 * GameDataManager.eventTxtTable, grouped by txtNum. The news sound plays at 0.4 s and showMessage
 * opens MessageWindow at 0.5 s with the first page, whose cg names the texture from textures to
 * put on bg1. Taps page forward with a sound and tap particle, the tap on the last page fades to
 * OpeningScene2, and Escape fades to TitleScene; both remove the banner shown in Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class Opning1SceneManager : MonoBehaviour
{
	public GameObject bg1;
	public GameObject bg2;
	public Texture[] textures;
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
		int category = 0;
		for (int i = 0; i< evData.Length; i++) {
			if(evData[i].category == category){//0:オープニング1の時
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
		// The upper bound is exclusive, so every group can be picked; an empty category leaves no
		// group to index.
		ArrayList nowArray = (ArrayList)txts[UnityEngine.Random.Range(0, txts.Count)];
		messages = (EventTxtData[])nowArray.ToArray(typeof(EventTxtData));
		pageNo = 0;
		this.Invoke("showMessage", 0.5f);
		// The sound starts 0.1 s before the window appears.
		this.Invoke("runMessageSE", 0.4f);
	}

	private void runMessageSE(){
		SingletonMonoBehaviour<SoundManager>.Instance.runSE(SingletonMonoBehaviour<SoundManager>.Instance.newsSE);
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
			// The bomb sound plays only when the first page uses fontNum 3; later pages set the
			// size silently.
			SingletonMonoBehaviour<SoundManager>.Instance.runSE(SingletonMonoBehaviour<SoundManager>.Instance.bombAudioClip);
				break;
			}
		if (messages.Length == 1) 
			messageButton.SetActive(false);
		// Linear search by texture name; if several match the last wins, and with no match bg1
		// keeps its current texture.
		for (int i = 0; i < textures.Length ; i++) {
			if(textures[i].name == messages[pageNo].cg){
				bg1.GetComponent<UITexture> ().mainTexture = textures [i];
			}
		}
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

		// With 2 pages the first tap shows page 1 and the second tap leaves the scene.
		if (pageNo + 1 < messages.Length) {
			//次のページへ
			SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
			FindObjectOfType<TapParticle>().pushButton();
			++ pageNo;
			messageNameLabel.GetComponent<UILabel>().text = messages [pageNo].txtName;
			messageLabel.GetComponent<UILabel>().text = messages [pageNo].message;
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
			for (int i = 0; i < textures.Length ; i++) {
				if(textures[i].name == messages[pageNo].cg){
					bg1.GetComponent<UITexture> ().mainTexture = textures [i];
				}
			}
		} else if(pageNo + 1 == messages.Length){
			//次のシーンへ
			SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
			FindObjectOfType<TapParticle>().pushButton();
			// Removing the banner here pairs with showAdd in Start before the next scene loads.
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("OpeningScene2", 1.5f);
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
