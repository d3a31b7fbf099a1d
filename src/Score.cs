/*
 * Holds an integer score, zeroed on Start, raised by AddPoint and written to a UI label every
 * frame.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	public GameObject scoreLabel;
	public int score;
	
	//スコア初期化
	void Start () {
		Initialize();
	}
	
	void Update(){
		scoreLabel.GetComponent<UILabel>().text = ""+score;
	}
	
	void Initialize(){
		score = 0;
	}
	
	//スコアを加算
	public void AddPoint(int point){
		score = score + point;
	}
}
