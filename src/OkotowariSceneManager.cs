/*
 * Plays the BGM and after 9 seconds fades to OpeningScene1; Escape instead plays the OK sound and
 * fades to TitleScene in 0.25 seconds.
 */
using UnityEngine;

public class OkotowariSceneManager : MonoBehaviour
{
	private void Start ()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
		GameDataManager.mainMenuNum = 0;
		GameDataManager.getSaveData();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_gunma_02");
		Invoke ("goOpeningScene", 9.0f);
	}

	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && SingletonMonoBehaviour<FadeManager>.Instance.isFading == false){
			SingletonMonoBehaviour<SoundManager>.Instance.runOkButtonSE();
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("TitleScene", 0.25f);
		}
	}

	private void goOpeningScene(){
		// If Escape already started a fade, the timed move is skipped.
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading == true)
			return;
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("OpeningScene1", 2f);
	}
}
