/*
 * Floating text label that follows a world object. Each frame it projects the followed transform,
 * raised by a random offset, from the main camera into the camera under its own parent panel, and
 * places itself there in panel-local coordinates. After three seconds, or once the followed object
 * is gone, it leaves the game manager's message list and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Message : MonoBehaviour {


	public Transform parent;
	public string txt;

	public Camera m_camera;
	public GameObject m_targetPanel;

	private float count = 3f;

	private float posY;
	
	
	private GameSceneManager gmanager;

	void Start () {
		UILabel label = transform.FindChild("Txt").GetComponent<UILabel>();
		label.text = this.txt;

		gmanager = Object.FindObjectOfType<GameSceneManager>();

		// The height offset, between 0.01 and 0.3 world units, is picked once, so the label keeps
		// the same height above its target for its whole life.
		this.posY = Random.Range(0.01f, 0.3f);

		setTransform();

	}
	
	
	// Update is called once per frame
	void Update () {
		setTransform();
	}
	
	
	
	void setTransform()
	{
		Camera camera = Camera.main;
		
		// Both early returns come before the countdown, so the three-second timer only runs while
		// the label sits under a panel that has a Camera child.
		if (this.transform.parent == null) return;
		if (this.transform.parent.FindChild("Camera") == null) return;
		
		if(this.parent == null){
			gmanager.messages.Remove(this.gameObject);
			Destroy(this.gameObject);			
			return;
		}
		
		this.count -= Time.deltaTime;
		if(this.count < 0f){
			gmanager.messages.Remove(this.gameObject);
			Destroy(this.gameObject);			
			return;			
		}
		
		this.m_camera = this.transform.parent.FindChild("Camera").GetComponent<Camera>();
		this.m_targetPanel = this.transform.parent.gameObject;


		Vector3 pos;
		pos = new Vector3(parent.position.x, parent.position.y + posY, 0f);
		// The point goes to screen coordinates through the main camera and then back to world
		// coordinates through the panel's camera.
		Vector3 target = m_camera.ScreenToWorldPoint(camera.WorldToScreenPoint(pos));
		
	
		Vector3 localPos  = m_targetPanel.transform.InverseTransformPoint(target);
		
		transform.localPosition = new Vector3(localPos.x, localPos.y, 0f);
		transform.localRotation = Quaternion.identity;
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
