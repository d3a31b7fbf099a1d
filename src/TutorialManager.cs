/*
 * Runs a scripted in-game tutorial as a state machine with two indices: the position of the next
 * text group in the tutorial list (tutoTxtNum) and the next page within that group
 * (tutoTxtPageNum). startTutorial builds the grouped text list from the shared text table and
 * shows the first step, so it must run before anything else here, because it also looks up the
 * scene manager and emitter. Each advance goes through tutorialNext, which on a group's first page
 * runs that group's setup and then starts the display coroutine. The coroutine shows the page,
 * advances the indices, and locks the message box whenever the next group waits for a game event.
 * Game events (enemy kills, enemy taps, item button taps counted in buttonTapFlg) re-enter through
 * enemyDead, tapEnemy and buttonPushed.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {

/// <summary>
/// Both are assigned only in startTutorial; enemyDead, case 4 and group 7's setup dereference them.
/// </summary>
private GameSceneManager gmanager;
private Emitter emitter;

public GameObject bombButton;
public GameObject healButton;
public GameObject atkButton;
public GameObject difButton;
public GameObject planeButton;

public GameObject buttonParent;

//表示するテキスト
private ArrayList tutoTxts;
/// <summary>
/// tutoTxtNum and tutoTxtPageNum point at the page to show next, while currentTxtNum and
/// currentTxtPageNum hold the page now on screen; the coroutine copies them before advancing.
/// </summary>
public int tutoTxtNum;
public int currentTxtNum;
public int tutoTxtPageNum;
public int currentTxtPageNum;

public GameObject tutMessageBox;
public GameObject tutMessageLabel;
public GameObject tutMessageNameLabel;

public GameObject tutMessageButton;

public GameObject finger;
public GameObject tap;
public GameObject bombTarget;

/// <summary>
/// Moves 0 to 1 on the first kill, to 2 when the enemy is tapped, and to 3 on a kill after group 13
/// has been shown.
/// </summary>
public int enemyDeadFlg;
public bool enemyTapFlg;
public bool enemyMoveFlag;
public bool bombMissFlg;
/// <summary>
/// Incremented outside this class; cases 6, 7 and 9 to 12 only proceed when it has reached 1, 2, 3,
/// 4, 5 and 6 respectively.
/// </summary>
public int buttonTapFlg;

public bool isPlayingInTutorial;

/// <summary>
/// True while the display coroutine is between its first and last line, so taps on the box cannot
/// advance the indices in the middle of a step's frame-delayed setup.
/// </summary>
private bool buttonCancelFlg;

	void Start () {
	}

	void Update () {
	}

	public void startTutorial(){
		gmanager = Object.FindObjectOfType<GameSceneManager>();
		emitter = Object.FindObjectOfType<Emitter>();
		//チュートリアルのテキスト選択
		
		tutoTxts = new ArrayList();
		// Tutorial groups are built from runs of consecutive rows: each row of category 6 starts a
		// run that collects the following rows with the same txtNum, and i is left on the run's
		// last row so the outer loop continues after it. Rows with txtNum 0, 0, 1 give [[row0,
		// row1], [row2]]. Case numbers below are positions in this list, not txtNum values.
		InfoTxtData[] list = GameDataManager.infoTxtTable;
		int category = 6;
		
		for(int i = 0; i < list.Length; i++){
			if(list[i].category == category){
				int groupTxtNum = list[i].txtNum;
				ArrayList txtList = new ArrayList();
				for(int j = i; j < list.Length; j++){
					if(list[j].txtNum == groupTxtNum){
						txtList.Add(list[j]);
						i = j;
					}else{
						break;
					}
				}
				tutoTxts.Add(txtList);
			}
		}
		
    	// Stays hidden until group 7 is reached, where the coroutine moves it onto an enemy.
    	bombTarget.SetActive(false);

    	// With both indices at 0 this runs case 0; play is switched on only after the first
    	// message is queued.
    	tutorialNext();
    	gmanager.isPlaying = true;
    	
    	tutMessageBox.SetActive(true);
    	tutMessageLabel.SetActive(true);
    	tutMessageNameLabel.SetActive(true);
    	tutMessageButton.SetActive(true);
	}
	
    public void pushTutoMessageBox(){
    	// Taps are ignored during a screen fade and while the previous step's coroutine is still
    	// running.
    	if(SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
    	if(buttonCancelFlg) return;
    	// Group 14 page 0 is reached through the item pickups (Item calls tutorialNext when
    	// buttonTapFlg reaches 9), not by a tap on the box.
    	if(tutoTxtNum == 14 && tutoTxtPageNum == 0) return;
    	SingletonMonoBehaviour<SoundManager>.Instance.runMessageSE();
    	Object.FindObjectOfType<TapParticle>().pushButton();
    	tutorialNext();
    }
    
    public void enemyDead(){
    	// The first kill pauses play and advances; if the tutorial is waiting at group 2 page 0,
    	// case 2's gate now passes because the flag is 1.
    	if(enemyDeadFlg == 0){
    		enemyDeadFlg = 1;
    		gmanager.isPlaying = false;
    	    tutorialNext();
    	}else if(enemyDeadFlg == 1 && enemyTapFlg && tutoTxtNum == 3 && tutoTxtPageNum == 0){
    		enemyDeadFlg = 2;
    	}else if(enemyDeadFlg == 2 && currentTxtNum >= 13){
    		enemyDeadFlg = 3;
    		tutMessageButton.SetActive(true);
    		tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
    		tutMessageBox.GetComponent<UIButton>().enabled = true;
    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
    	}
    }
    
    public void buttonPushed(){
    	tutorialNext();
    }
    
    /// <summary>
    /// Sets the gate that case 3 checks before calling tutorialNext, and jumps enemyDeadFlg
    /// straight to 2.
    /// </summary>
    public void tapEnemy(){
    	enemyTapFlg = true;
    	enemyDeadFlg = 2;
    	tap.SetActive(false);
    	tutorialNext();
    }
	
//=============================
	
    public void tutorialNext(){
    	GameDataManager.Log("tutoTxtPageNum:" + tutoTxtPageNum + " tutoTxtNum:" + tutoTxtNum);
    	
    	// Only a group's first page runs its case; later pages just show text. A gated case that
    	// fails its check does nothing and leaves the indices unchanged, so the next call, made
    	// when the awaited event happens, retries the same group.
    	if(tutoTxtPageNum == 0){
    		switch(tutoTxtNum){
    		
    		//ボタンを出現させてメッセージを表示
	    	case 0:
		    	tutMessageButton.SetActive(true);
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
	    		tutMessageBox.GetComponent<UIButton>().enabled = true;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
				
		    	showTutoMessage();
				break;
	    		
	    	//ボタンを非表示にしてメッセージを表示
	    	case 1:
		    	tutMessageButton.SetActive(false);
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
	    		tutMessageBox.GetComponent<UIButton>().enabled = false;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;
				deleteFinger();
		    	showTutoMessage();
				
				// Restores normal time, which some earlier steps set to 0 to freeze the game while
				// the player reads.
				Time.timeScale = 1.0f;
				
				break;
	    		   		
	    	case 2:
	    	//敵出現と同時にキャラ大移動　敵に攻撃されて1匹撃破
	    		if(enemyDeadFlg == 1){
		    		tutMessageButton.SetActive(false);
		    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
		    		tutMessageBox.GetComponent<UIButton>().enabled = false;
		    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;	    		
					gmanager.isPlaying = true;
					
			    	showTutoMessage();
	    		}
	    		break;
	    		
	    	//タップさせる
	    	case 3:
	    		if(enemyTapFlg){
			    	tutMessageButton.SetActive(true);
			    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
			    	tutMessageBox.GetComponent<UIButton>().enabled = true;
		    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
			    	showTutoMessage();
	    		}
	    		break;
	    		
	    	//敵ストップ
	    	case 4:
	    		// Every entry in the emitter's enemy list must be a GameObject with an EnemyUnit,
	    		// since the cast and the removeTarget call are not checked.
	    		ArrayList enemyList = emitter.enemys;
				for (int i = 0; i < enemyList.Count; i++) {
					GameObject enemy = (GameObject) enemyList[i];
					EnemyUnit enemyUnit = (EnemyUnit) enemy.GetComponent ("EnemyUnit");
					enemyUnit.removeTarget();
				}
	    		showButtonFinger();
	    		
		    	showTutoMessage();
				// Freezes the game so the player can study the item buttons that the finger now
				// points at.
				Time.timeScale = 0;
	    		break;
	    		
	    	//button表示１回
	    	case 5:
			    deleteButtonFinger();
			    // Scrolls the button bar so the bomb button is centred before its tap hint
			    // appears.
			    buttonParent.GetComponent<ScrollToUIWrapContent>().toCenter(bombButton.transform);
			    bombButton.GetComponent<SecretItem>().showTap();
	    		showTutoMessage();
	    		break;
	    		
				//ボムボタンのタップ
			case 6:
	    		// Waits for the first item tap; the bomb button's tap hint is removed and the game
	    		// is frozen again for the explanation.
	    		if(buttonTapFlg == 1){
			    	tutMessageButton.SetActive(true);
			    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
			    	tutMessageBox.GetComponent<UIButton>().enabled = true;
		    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
					bombButton.GetComponent<SecretItem>().deleteTap();
					Time.timeScale = 0;
			    	showTutoMessage();
	    		}
	    		break;
	    		
	    	//敵をボムで倒す
	    	case 7:
	    		// After the second tap (the bomb use), the enemy pointer and bomb target placed on
	    		// entering group 7 are removed and time resumes.
	    		if(buttonTapFlg == 2){
			    	tutMessageButton.SetActive(true);
			    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
			    	tutMessageBox.GetComponent<UIButton>().enabled = true;
		    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
			    	deleteTap();
			    	bombTarget.SetActive(false);
	    			showTutoMessage();
					Time.timeScale = 1.0f;
	    		}
	    		break;
	    		
	    	//healボタンに
	    	case 8:
			    // The heal button is centred here; its tap hint and the box lock are applied on
			    // the coroutine's next frame, through the page-0 branch for group 8.
			    buttonParent.GetComponent<ScrollToUIWrapContent>().toCenter(healButton.transform);
		    	showTutoMessage();
				Time.timeScale = 0;
	    		break;
	    		
	    	//ヒールボタンをタップ
	    	case 9:
	    		if(buttonTapFlg == 3){
			    	tutMessageButton.SetActive(true);
			    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
			    	tutMessageBox.GetComponent<UIButton>().enabled = true;
		    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
				    // Each of cases 9 to 11 centres the button taught by the following group, so
				    // it is already in view when that group's hint appears.
				    buttonParent.GetComponent<ScrollToUIWrapContent>().toCenter(atkButton.transform);
			    	showTutoMessage();
					Time.timeScale = 0;
	    		}
    			break;
	    		
	    	//atk buttonに
    		case 10:
	    		if(buttonTapFlg == 4){
			    	tutMessageButton.SetActive(true);
			    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
			    	tutMessageBox.GetComponent<UIButton>().enabled = true;
		    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
					buttonParent.GetComponent<ScrollToUIWrapContent>().toCenter(difButton.transform);
			    	showTutoMessage();
					Time.timeScale = 0;
	    		}
    			break;
	    		
    		//def button
    		case 11:
	    		if(buttonTapFlg == 5){
			    	tutMessageButton.SetActive(true);
			    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
			    	tutMessageBox.GetComponent<UIButton>().enabled = true;
		    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
					Time.timeScale = 0;
					buttonParent.GetComponent<ScrollToUIWrapContent>().toCenter(planeButton.transform);
	    			showTutoMessage();
	    		}
    			break;
    			
    		//相棒ボタン、ボタン点滅止める
    		case 12:
	    		if(buttonTapFlg == 6){
			    	tutMessageButton.SetActive(true);
			    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
			    	tutMessageBox.GetComponent<UIButton>().enabled = true;
		    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
			    	showTutoMessage();
			    	Time.timeScale = 0;
			    	showButtonFinger();
	    		}
    			break;
    			
    		//ボタン全部
    		case 13:
			    deleteButtonFinger();
			    showTutoMessage();
				Time.timeScale = 1.0f;
				break;
				
			case 14:
				tutMessageButton.SetActive(true);
		    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
		    	tutMessageBox.GetComponent<UIButton>().enabled = true;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
			    showTutoMessage();
				break;
				
			case 15:
				tutMessageButton.SetActive(true);
		    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
		    	tutMessageBox.GetComponent<UIButton>().enabled = true;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
			    showTutoMessage();
				break;
				
			case 16:
				// Progress is only raised, never lowered, and saved once when it changes.
				if(GameDataManager.saveData.progress < 5){
                	GameDataManager.saveData.progress = 5;
                	GameDataManager.Save();
                }
				
				tutMessageBox.SetActive(false);
				SingletonMonoBehaviour<SoundManager>.Instance.fadeOutBGM (1.0f);
				// Plays the win jingle through the component's own audio source while the BGM
				// fades out.
				audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.winJingle);
			    gmanager.showClearCaption();				
			    SingletonMonoBehaviour<AchieveAndRankManager>.Instance.ReportAchievement((int)AchieveId.TUTORIAL);

				break;
	    	}
    	}else{
    		showTutoMessage();
    	}
    }
    
    public void showTutoMessage(){
    	StartCoroutine(_showTutoMessage());
    }
    
    IEnumerator _showTutoMessage(){
    	buttonCancelFlg = true;
    	
    	// Throws if the group or page index is outside tutoTxts, so the indices must only move
    	// through this coroutine.
    	InfoTxtData info = ((InfoTxtData)((ArrayList)tutoTxts[tutoTxtNum])[tutoTxtPageNum]);
    	
    	tutMessageLabel.GetComponent<UILabel>().text = info.message;
    	tutMessageNameLabel.GetComponent<UILabel>().text = info.txtName;
    	
    	currentTxtNum = tutoTxtNum;
    	currentTxtPageNum = tutoTxtPageNum;
    	tutoTxtPageNum++;
    		
    	// Rollover example: for a group of 2 pages, showing page 1 makes the page index 2, which
    	// equals the count, so the page resets to 0 and the group moves on.
    	if(tutoTxtPageNum >= ((ArrayList)tutoTxts[tutoTxtNum]).Count){
    	    tutoTxtPageNum = 0;
    	    tutoTxtNum++;
    	    
    	    // On entering group 7 the third spawned enemy (index 2) gets the tap pointer at offset
    	    // 0.2, 0.2 and the bomb target; this needs at least three enemies in the list.
    	    if(tutoTxtNum == 7){
			    showTap(((GameObject)emitter.enemys[2]).transform,0.2f,0.2f);
			    bombTarget.transform.position = ((GameObject)emitter.enemys[2]).transform.position;
			    bombTarget.SetActive(true);
			    yield return 0;
    	    }

			// When the next group waits for an event whose flag has not been reached, the button
			// is faded to alpha 0 and the box's collider is disabled, so only the event handler
			// can call tutorialNext. Group 3 is always locked because it waits for tapEnemy.
			if((tutoTxtNum == 2 && enemyDeadFlg < 1)
			|| tutoTxtNum == 3 
			|| (tutoTxtNum == 6 && buttonTapFlg < 1)
			|| (tutoTxtNum == 7 && buttonTapFlg < 2)
			
			|| (tutoTxtNum == 9 && buttonTapFlg < 3)
			|| (tutoTxtNum == 10 && buttonTapFlg < 4)
			|| (tutoTxtNum == 11 && buttonTapFlg < 5)
			|| (tutoTxtNum == 12 && buttonTapFlg < 6)
			){
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
	    		tutMessageButton.GetComponent<UISprite>().alpha = 0;
	    		tutMessageBox.GetComponent<UIButton>().enabled = false;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;
	    		yield return 0;
	    	}
    	}

	    tutMessageBox.SetActive(true);
	    tutMessageLabel.SetActive(true);
	    tutMessageNameLabel.SetActive(true);
	    // The page-specific changes below are applied one frame after the text appears.
	    yield return 0;

	    //現在のページ数を見る
    	if(currentTxtPageNum == 0){
	    	// On the first page of groups 8 to 11 the button being taught gets its tap hint and
	    	// the box is locked until that button is pressed; groups 10 and 11 also clear the
	    	// previous button's finger.
	    	if(currentTxtNum == 8){
	    		healButton.GetComponent<SecretItem>().showTap();
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
	    		tutMessageButton.GetComponent<UISprite>().alpha = 0;
	    		tutMessageBox.GetComponent<UIButton>().enabled = false;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;
	    		yield return 0;
	    	}else if(currentTxtNum == 9){
	    		atkButton.GetComponent<SecretItem>().showTap();
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
	    		tutMessageButton.GetComponent<UISprite>().alpha = 0;
	    		tutMessageBox.GetComponent<UIButton>().enabled = false;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;
	    		yield return 0;
	    	}else if(currentTxtNum == 10){
	    		difButton.GetComponent<SecretItem>().showTap();
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
	    		tutMessageButton.GetComponent<UISprite>().alpha = 0;
	    		tutMessageBox.GetComponent<UIButton>().enabled = false;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;
			    atkButton.GetComponent<SecretItem>().deleteFinger();
	    		yield return 0;
	    	}else if(currentTxtNum == 11){
	    		planeButton.GetComponent<SecretItem>().showTap();
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
	    		tutMessageButton.GetComponent<UISprite>().alpha = 0;
	    		tutMessageBox.GetComponent<UIButton>().enabled = false;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;
			    difButton.GetComponent<SecretItem>().deleteFinger();
	    		yield return 0;
	    	}else if(currentTxtNum == 13){
	    		tutMessageButton.SetActive(false);
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
	    		tutMessageBox.GetComponent<UIButton>().enabled = false;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;
	    		yield return 0;
	    	}
    	}	    
	    
	    else if(currentTxtPageNum == 1){
	    	// On the second page of groups 8 to 11 the hint on the button just used is removed,
	    	// the box is unlocked and time resumes.
	    	if(currentTxtNum == 1){
			    tutMessageButton.SetActive(true);
		    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
		    	tutMessageBox.GetComponent<UIButton>().enabled = true;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
				yield return 0;
	    	}else if(currentTxtNum == 8){
			    tutMessageButton.SetActive(true);
		    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
		    	tutMessageBox.GetComponent<UIButton>().enabled = true;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
				healButton.GetComponent<SecretItem>().deleteTap();
				Time.timeScale = 1.0f;
				yield return 0;
			}else if(currentTxtNum == 9){
			    tutMessageButton.SetActive(true);
		    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
		    	tutMessageBox.GetComponent<UIButton>().enabled = true;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
				atkButton.GetComponent<SecretItem>().deleteTap();
				Time.timeScale = 1.0f;
				yield return 0;
	    	}else if(currentTxtNum == 10){
			    tutMessageButton.SetActive(true);
		    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
		    	tutMessageBox.GetComponent<UIButton>().enabled = true;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
				difButton.GetComponent<SecretItem>().deleteTap();
				Time.timeScale = 1.0f;
				yield return 0;
	    	}else if(currentTxtNum == 11){
			    tutMessageButton.SetActive(true);
		    	tutMessageButton.GetComponent<TweenAlpha>().enabled = true;
		    	tutMessageBox.GetComponent<UIButton>().enabled = true;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = true;
				planeButton.GetComponent<SecretItem>().deleteTap();
				Time.timeScale = 1.0f;
				yield return 0;
			}else if(currentTxtNum == 13){
	    		tutMessageButton.SetActive(false);
	    		tutMessageButton.GetComponent<TweenAlpha>().enabled = false;
	    		tutMessageBox.GetComponent<UIButton>().enabled = false;
	    		tutMessageBox.GetComponent<BoxCollider>().enabled = false;
	    		yield return 0;
			}
	    }else if(currentTxtPageNum == 2){
			// On the third page of groups 9 and 10 a finger points at the attack or defence button
			// and time resumes.
			if(currentTxtNum == 9){
				atkButton.GetComponent<SecretItem>().showFinger();
				Time.timeScale = 1.0f;
				yield return 0;
			}else if(currentTxtNum == 10){
				difButton.GetComponent<SecretItem>().showFinger();
				Time.timeScale = 1.0f;
				yield return 0;
			}
	    }
	    
		// Only reached after every yield above, which is why taps stay blocked for a frame or more
		// after each page change.
		buttonCancelFlg = false;
    }
    
    public void showBombMissMessage(){
    	// Shows the first page of the last group in the list without touching the indices, so the
    	// next tutorialNext continues from where the tutorial was.
    	InfoTxtData info = ((InfoTxtData)((ArrayList)tutoTxts[tutoTxts.Count - 1])[0]);
    	tutMessageLabel.GetComponent<UILabel>().text = info.message;
    	tutMessageNameLabel.GetComponent<UILabel>().text = info.txtName;
    }
    
    public void deleteTutoMessage(){
    	// The next showTutoMessage call reactivates all three objects.
    	tutMessageBox.SetActive(false);
    	tutMessageLabel.SetActive(false);
    	tutMessageNameLabel.SetActive(false);
    }
    
    public void deleteFinger(){
    	finger.SetActive(false);
    }
    
    /// <summary>
    /// Reactivates the single tap pointer and makes its Finger component follow t at the given
    /// offset before restarting its tween with setTween.
    /// </summary>
    public void showTap(Transform t, float posX, float posY){
    	tap.SetActive(true);
    	Finger f = tap.GetComponent<Finger>();
    	f.parent = t;
    	f.posX = posX;
    	f.posY = posY;
    	f.setTween();
    }
    
    public void deleteTap(){
    	tap.SetActive(false);
    }
    
    /// <summary>
    /// Used by case 4 to point at all five item buttons at once; case 5 and case 13 clear them
    /// through deleteButtonFinger.
    /// </summary>
    public void showButtonFinger(){
    	bombButton.GetComponent<SecretItem>().showFinger();
    	healButton.GetComponent<SecretItem>().showFinger();
    	atkButton.GetComponent<SecretItem>().showFinger();
    	difButton.GetComponent<SecretItem>().showFinger();
    	planeButton.GetComponent<SecretItem>().showFinger();
    }
    
    public void deleteButtonFinger(){
    	bombButton.GetComponent<SecretItem>().deleteFinger();
    	healButton.GetComponent<SecretItem>().deleteFinger();
    	atkButton.GetComponent<SecretItem>().deleteFinger();
    	difButton.GetComponent<SecretItem>().deleteFinger();
    	planeButton.GetComponent<SecretItem>().deleteFinger();
    }

}
