/*
 * Plays the staff roll: the text asset is loaded into staffLabel, and the first Update that is not
 * fading shows the title image, starts the staff-roll BGM and schedules Ending4Scene 85 seconds
 * later. endTitleTween starts scrolling 6 seconds after it is called; once the scroll view passes
 * scrollRange the end image appears 2 seconds later.
 */
using UnityEngine;
using System;

public class Ending3SceneManager : MonoBehaviour
{
	public GameObject bg1;
	public GameObject bg2;
	public GameObject staffLabel;
	public GameObject scrolView;
	public GameObject titleImg;
	public GameObject endImg;
	private bool isTitleShown;
	private bool scrollFlag;
	public GameObject mos;
	private bool mosMove;
	public float scrollRange = 9054f;
	public float timescale = 1f;
	
	void Start ()
	{
		GameDataManager.Log("Ending3");
		GameDataManager.mainMenuNum = 0;
		GameDataManager.getSaveData();
		titleImg.SetActive (false);
		endImg.SetActive (false);
		setText ();
	}

	private void setText(){
		TextAsset txtAsset = Resources.Load("Documents/stufTxt") as TextAsset;
		System.IO.StringReader reader = new System.IO.StringReader(txtAsset.text);
		string staffText = string.Empty;
			while (reader.Peek() > -1) {
				staffText += reader.ReadLine();
				staffText += "\n";
			}
		// The pattern is the two characters backslash and t as written in the text, not a tab
		// character; each becomes four spaces.
		staffText = staffText.Replace ("\\t","    ");
		staffLabel.GetComponent<UILabel> ().text = staffText;
	}

	private void Update ()
	{
		// Set every frame, so timescale also scales the Invoke delays and the deltaTime-based
		// scroll.
		Time.timeScale = timescale;
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading == true)
			return;
		if (!isTitleShown) {
			isTitleShown = true;
			titleImg.SetActive (true);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM ("bgm_gunma_staffroll");
			this.Invoke ("goNextScene", 85.0f);
		}
		if (scrollFlag) {
			if (scrolView.transform.localPosition.y < scrollRange) {
				// The full scrollRange takes 67 seconds of scaled time: 9054 / 67 is about 135
				// units per second.
				float scrollStep = Time.deltaTime * scrollRange / 67.0f;
				scrolView.transform.localPosition += new Vector3 (0.0f, scrollStep, 0.0f);
				// The clip offset moves against the panel so the visible window stays put while
				// the content slides up.
				scrolView.GetComponent<UIPanel> ().clipOffset -= new Vector2 (0.0f, scrollStep);
			} else {
				scrollFlag = false;
				Invoke("showEndImg", 2f);
			}
		}
		if(Input.GetKeyUp(KeyCode.Escape) && SingletonMonoBehaviour<FadeManager>.Instance.isFading == false){
			return;
		}
	}

	public void endTitleTween ()
	{
		this.Invoke ("startScrol", 6.0f);
	}

	private void startScrol ()
	{
		this.scrollFlag = true;
	}
	
	private void showEndImg(){
		endImg.SetActive(true);
	}
	
	private void goNextScene(){
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Ending4Scene", 2f);
		SingletonMonoBehaviour<SoundManager>.Instance.fadeOutBGM(1f);
	}

	public void pushMos ()
	{
		if (this.mosMove)
			return;
		FindObjectOfType<TapParticle> ().pushButton ();
		mosMove = true;
		mos.GetComponent<TweenPosition> ().enabled = true;
		mos.GetComponent<TweenPosition> ().PlayForward ();
	}
}
