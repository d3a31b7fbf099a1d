/*
 * Places this pointer in a UI panel over a point offset by posX/posY from parent, and sets its
 * TweenPosition to move 100 units right and up from there. setTween converts through both cameras;
 * setTweenInNGUI uses posX/posY directly as panel-local positions.
 */
using UnityEngine;

public class Finger : MonoBehaviour {

	//UIはscreenspaceがoverroydのために対応できない（車庫選択シーンで専用ボタンにつかっている
	
	public Transform parent;
	public Camera m_camera;
	public GameObject m_targetPanel;  //車庫選択などの画面追尾用

	public float posX;
	public float posY;

	// Use this for initialization
	void Start () {
		
	}
	
	public void setTween(){
		
		Camera CameraMain = Camera.main;
		// Assumes the grandparent has a child "Camera" and the parent is the panel holding this
		// object.
		m_camera = transform.parent.parent.FindChild("Camera").GetComponent<Camera>();	//bg用のカメラ（上にあげる）
		m_targetPanel = transform.parent.gameObject; //車庫マスイメージのパネル
		
		//キャラの位置を計算し、はじめＵＩのパネルに表示させる
		Vector3 targetOnWorld = new Vector3(parent.position.x + posX, parent.position.y + posY, 0);
		
		//NGUIに表示する場合にはこれでは無理なので、ＮＧＵＩに表示させる特別な対応が必要
		Vector3 targetOnScreen = m_camera.ScreenToWorldPoint(CameraMain.WorldToScreenPoint(targetOnWorld));
		Vector3 targetOnUIPanel = m_targetPanel.transform.InverseTransformPoint(targetOnScreen);
		transform.localPosition = targetOnUIPanel;				
		transform.localRotation = Quaternion.identity;
		transform.localScale = new Vector3(1,1,1);				
	
		TweenPosition tween = gameObject.GetComponent<TweenPosition>();
		tween.from = new Vector3(targetOnUIPanel.x, targetOnUIPanel.y, 0);
		// The tween runs from the computed spot to 100 panel units up and right.
		tween.to = new Vector3(targetOnUIPanel.x + 100, targetOnUIPanel.y+ 100, 0);
	}

	public void setTweenInNGUI(){
		TweenPosition tween = gameObject.GetComponent<TweenPosition>();
		tween.from = new Vector3(posX, posY, 0);
		tween.to = new Vector3(posX + 100, posY + 100, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
