/*
 * Button handlers: pushOneTime activates every object in anims and hides startButton, and pushBack
 * loads the scene named TitleScene.
 */
using UnityEngine;

public class animations : MonoBehaviour {

	public GameObject[] anims;
	public GameObject startButton;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void pushRep(){

	}

	public void pushStop(){

	}

	public void pushOneTime(){
		foreach (GameObject anim in anims) {
			anim.SetActive(true);
			startButton.SetActive(false);
		}
	}

	public void pushBack(){
		Application.LoadLevel("TitleScene");
	}
}
