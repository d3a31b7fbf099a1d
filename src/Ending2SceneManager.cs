/*
 * Runs a tap-through text scene: setViews groups the category-3 rows of
 * GameDataManager.eventTxtTable by txtNum and shows the first page of the first group after half a
 * second, and each pushMessageWindow call pages forward, fading the label in again. Past the last
 * page, or when the label's TweenAlpha calls finishEnd, the scene fades to Ending3Scene and the
 * banner shown in Start is removed.
 */
using System.Collections;
using UnityEngine;

public class Ending2SceneManager : MonoBehaviour
{
	public GameObject bg1;
	public GameObject bg2;
	public GameObject messageLabel;
	private ArrayList txts;
	private EventTxtData[] messages;
	private int txtNo;
	private int pageNo;
	private int fontS = 50, fontM = 72, fontL = 168;
	
	private void Start ()
	{
		GameDataManager.Log("Ending2");
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_gunma_02");
		GameDataManager.mainMenuNum = 0;
		GameDataManager.getSaveData();
		setViews();
		showAdd();
	}
	
	private void setViews ()
	{
		txts = new ArrayList ();
		EventTxtData[] evData = GameDataManager.eventTxtTable;
		int category = 3;
		for (int i = 0; i< evData.Length; i++) {
			if (evData [i].category == category) {
				int txtNum = evData [i].txtNum;
				ArrayList group = new ArrayList ();
				// The inner scan keeps collecting rows of this category with the same txtNum up to
				// the end of the table, and i jumps to the last match so the outer loop resumes after it.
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
		// Only the first group is used, and txts[0] requires at least one category-3 row in the
		// table.
		ArrayList nowArray = (ArrayList)txts [txtNo];
		messages = (EventTxtData[])nowArray.ToArray (typeof(EventTxtData));
		this.Invoke ("showMessage", 0.5f);
	}

	private void showMessage() {
		messageLabel.GetComponent<UILabel>().text = messages [pageNo].message;
		// A fontNum other than 1, 2 or 3 leaves the label's previous font size in place.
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
	}

	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && SingletonMonoBehaviour<FadeManager>.Instance.isFading == false){
			return;
		}
	}

	public void pushMessageWindow() //for UIButton On Push
	{
		// A tap while the scene is fading neither pages nor starts another load.
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading == true)
			return;
		// With 4 pages, taps at pageNo 0, 1 and 2 advance the text and the tap at pageNo 3 leaves
		// the scene.
		if (pageNo + 1 < messages.Length) {
			//next Page
			++ pageNo;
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
					SingletonMonoBehaviour<SoundManager>.Instance.runSE(SingletonMonoBehaviour<SoundManager>.Instance.bombAudioClip);
					break;
				}
			// Resetting before PlayForward replays the fade-in from its start for every new page.
			messageLabel.GetComponent<TweenAlpha>().ResetToBeginning();
			messageLabel.GetComponent<TweenAlpha>().PlayForward();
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
