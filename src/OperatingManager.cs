/*
 * Drives the operator message box. It takes this stage's operator lines from the global table and
 * shows a line only when its priority beats the one on screen. Showing slides the box in with a
 * position tween; after MessageShowTime seconds or a button press it plays the scale tweens and
 * reverses the slide. The flags isTweenRunning and isTweenReverseRunning keep the show and hide
 * coroutines from starting a second tween. tweenEnd clears both flags and, after a hide, drops the
 * priority back to -10 so any new line can show.
 */
using UnityEngine;
using System.Collections;

public class OperatingManager : MonoBehaviour {
	
	GameSceneManager gmanager;
	
	public GameObject messageParent;
	public GameObject messages;

	public GameObject nameLabel;
	public GameObject txtLabel;
	
	public GameObject girl;

	UISprite girlSprite;
	/// <summary>
	/// Rows of the global operator table whose stageId matches the current stage, in table order;
	/// the start line is the first row and the boss line the last.
	/// </summary>
	OperatorData[] operaterStageTable;
	UILabel txtUILabe;
	UILabel nameUILabel;
	TweenPosition parentTweenPosition;
	TweenScale[] messageTweenScales;
	
	/// <summary>
	/// Index of the next mid-stage line: showStartMessage sets it to 1 after using row 0, and each
	/// showMidMessage uses it and then advances it by one.
	/// </summary>
	int operateMessageIndex = 0;
	
	bool isTweenRunning;
	bool isTweenReverseRunning;
	
	
	bool isMessageShown;
	float messageShowCount;
	public float MessageShowTime = 1.5f;

	/// <summary>
	/// Priority of the line on screen, with -10 meaning idle. A new line must be strictly higher:
	/// with 5 showing, a priority-5 line is ignored and a priority-6 line replaces it.
	/// </summary>
	public int currentPriority = -10;

	void Awake(){
		gmanager = Object.FindObjectOfType<GameSceneManager>();	
		
		girlSprite = girl.transform.FindChild("face").GetComponent<UISprite>();
		txtUILabe = this.txtLabel.GetComponent<UILabel>();
		nameUILabel = this.nameLabel.GetComponent<UILabel>();
		parentTweenPosition = messageParent.GetComponent<TweenPosition>();
		messageTweenScales = messages.GetComponents<TweenScale>();
	}
	
	void Start(){
		messageParent.SetActive(false);
		
		setOperatorStageData();
		
		// Rewinds the slide tween so the first PlayForward starts from its from position.
		parentTweenPosition.ResetToBeginning();
	}
	
	
	
	void Update(){
		if(isMessageShown){
			messageShowCount -= Time.deltaTime;
			if(messageShowCount < 0f){
				hideMessageBox();
			}
			
		}
	}
	
	void setOperatorStageData(){
		OperatorData[]  operatorTable = GameDataManager.operatorTable;
		ArrayList tempList = new ArrayList();
		for(int i = 0; i<operatorTable.Length; i++){
			if(operatorTable[i].stageId == gmanager.stageData.id){
				tempList.Add(operatorTable[i]);
			}
		}
		
		this.operaterStageTable = (OperatorData[])tempList.ToArray(typeof(OperatorData));
	}

		
	
	public void showStartMessage(){
		
		OperatorData operatorData = operaterStageTable[0];
		
		 showMessage(operatorData.message, 
				     operatorData.txtName, 
			         operatorData.image, 
			         operatorData.priority);
		 
		 operateMessageIndex = 1;
	}
	
	public void showBossMessage(){
		
		OperatorData operatorData = operaterStageTable[operaterStageTable.Length-1];
		
	 showMessage(operatorData.message, 
				  operatorData.txtName, 
			      operatorData.image, 
			      operatorData.priority);
  
	}	

	public void showMidMessage(){
		
		OperatorData operatorData = operaterStageTable[operateMessageIndex];
		
		showMessage(operatorData.message, 
				    operatorData.txtName, 
			        operatorData.image, 
			        operatorData.priority);
		operateMessageIndex += 1;
	}



	public void showMessage(string txt, 
	                        string messageName, 
	                        string image,
	                        int priority){
		// During a tutorial every line is dropped and the current priority is left unchanged.
		if(gmanager.isTutorial == true) return;
		if(priority <= currentPriority) return;
		currentPriority = priority;

		StartCoroutine(_showMessage(txt, messageName, image, priority));

	}

	IEnumerator _showMessage(string txt, 
	                         string messageName, 
	                         string image,
	                         int priority){
		
		isMessageShown = true;
		// Each accepted line restarts the display timer that Update counts down to the automatic
		// hide.
		messageShowCount = MessageShowTime;

		SingletonMonoBehaviour<SoundManager>.Instance.
			runSE(SingletonMonoBehaviour<SoundManager>.Instance.operatorAudioClip);
		yield return new WaitForSeconds(0.1f);

		// On the first show the box is activated and the slide's starting x is set to -6000 before
		// the tween plays.
		if(!messageParent.activeSelf){
			messageParent.SetActive(true);
			this.parentTweenPosition.from.x = -6000;
			yield return null;
		}

		this.girlSprite.spriteName = image;
		yield return new WaitForEndOfFrame();
		txtUILabe.text = txt;
		
		if(this.nameUILabel.text != messageName){
			this.nameUILabel.text = messageName;
		}

		yield return new WaitForEndOfFrame();
		
		// If the box is already sliding in, only the sprite and texts change and no second tween
		// starts.
		if(isTweenRunning) yield break;
		
		// When a hide is under way, zeroing the scale tweens' durations and restoring scale 1 cuts
		// the shrink short so the new text is visible.
		if(isTweenReverseRunning){
			foreach(TweenScale tc in messageTweenScales){
				tc.duration = 0f;
			}
			yield return null;
			
			messages.transform.localScale = new Vector3(1f,1f,1f);
			yield return null;				
		}
		
		parentTweenPosition.delay = 0f;
		isTweenRunning = true;
		yield return null;
		
		parentTweenPosition.PlayForward();
		yield return null;			
		

	}
	
	/// <summary>
	/// The button handler plays the OK sound and the tap effect before hiding.
	/// </summary>
	public void pushMessageBox(){

		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();

		FindObjectOfType<TapParticle>().pushButton();

		hideMessageBox();
	}	
	
	public void hideMessageBox(){

		this.isMessageShown = false;
		StartCoroutine(_hideMessageBox());
	}

	IEnumerator _hideMessageBox(){

		// A hide request while another hide is running is ignored.
		if(this.isTweenReverseRunning) yield break;
		
		isTweenReverseRunning = true;
		yield return null;	
	
		SingletonMonoBehaviour<SoundManager>.Instance.
			runSE(SingletonMonoBehaviour<SoundManager>.Instance.operatorBackAudioClip);		

		yield return null;
		foreach(TweenScale tc in messageTweenScales){
			tc.duration = 0.1f;
			tc.ResetToBeginning();
			tc.PlayForward();
			yield return null;
		}
		

		// The reverse slide waits 0.3 s after the 0.1 s scale tweens started above.
		parentTweenPosition.delay = 0.3f;
		parentTweenPosition.PlayReverse();
		yield return null;		
		
	}
	
	/// <summary>
	/// Restores the message scale and clears both tween flags. The priority is reset only when the
	/// finished tween was a hide.
	/// </summary>
	public void tweenEnd(){
		
		messages.transform.localScale = new Vector3(1f,1f,1f);

		if(isTweenReverseRunning){
			Debug.Log("TweenReverseEnd");
			currentPriority = -10;
		}

		isTweenRunning = false;
		isTweenReverseRunning = false;
	}	
	
}
