/*
 * Shows the final screen for 15 seconds, or until pushScreen or Escape, then fades to TitleScene.
 */
using UnityEngine;

public class Ending4SceneManager : MonoBehaviour
{

	private void Start ()
	{
		GameDataManager.Log("Ending4");
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
		GameDataManager.mainMenuNum = 0;
		GameDataManager.getSaveData();
		this.Invoke ("goTitleScene", 15.0f);
	}

	private void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape) && SingletonMonoBehaviour<FadeManager>.Instance.isFading == false) {
			this.pushScreen ();
			return;
		}
	}
	
	public void pushScreen ()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE ();
		FindObjectOfType<TapParticle> ().pushButton ();
		this.goTitleScene ();
	}
	
	private void goTitleScene ()
	{
		// The timer and a tap can both reach here; once a fade has begun the later call does
		// nothing.
		if (SingletonMonoBehaviour<FadeManager>.Instance.isFading == true)
			return;
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("TitleScene", 2.0f);
	}
}
