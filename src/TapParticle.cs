/*
 * Shows a particle effect where the player taps or clicks, positioned in world space through
 * m_camera and started 0.06 s later. It is tinted yellow if the tap point overlaps an object
 * tagged Item or Enemy, or if pushButton set isButton, and white otherwise. The isOverlap and
 * isButton flags carry that decision from Update and pushButton to runParticle.
 */
using UnityEngine;

public class TapParticle : MonoBehaviour {

	//クリックした場所に表示するパーティクル
	public GameObject touchParticle;
	// この変数はカメラを指定します
	public Camera m_camera;

	public bool isButton;
	
	private bool isOverlap;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		//止まってるときはタップエフェクトは消しておく
		if(Time.timeScale==0)
		{
			// While paused, any effect still playing is wiped each frame.
			touchParticle.GetComponent<ParticleSystem>().Clear();
		}

		if ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
		{
			touchParticle.GetComponent<ParticleSystem>().Clear();
			// マウスまたはタップされた位置を入れる
			Vector2 screenToWorldPointPosition;

			if (Input.touchCount > 0) 
			{
				Vector3 screenPosition = Input.GetTouch(0).position;
				// Assigning to a Vector2 drops z, so only the x/y of the converted point are kept.
				screenToWorldPointPosition = m_camera.ScreenToWorldPoint(screenPosition);
			}
			else
			{
				// Inputでマウスのポジションを取得して、スクリーン座標をワールド座標に変換
				Vector3 screenPosition = Input.mousePosition;
				screenToWorldPointPosition = m_camera.ScreenToWorldPoint(screenPosition);
			}


			//エフェクト表示位置をタップした位置にして再生。
			touchParticle.transform.position = screenToWorldPointPosition;
			// Zeroes the local z so the effect sits on its parent's plane.
			touchParticle.transform.localPosition = new Vector3(touchParticle.transform.localPosition.x,touchParticle.transform.localPosition.y,0);

			// screenToWorldPointPositionの位置でオブジェクトが重なっているか調べる
			isOverlap = false;
			Collider2D[] collider2DArray = Physics2D.OverlapPointAll (screenToWorldPointPosition);
	

			//タップした位置に"Item"か"Enemy"が重なってたらisOverlapをtrueに
			GameSceneManager gsm = FindObjectOfType<GameSceneManager> ();
			// Without a GameSceneManager holding units, isOverlap stays false and the effect is
			// white unless isButton is set.
			if (gsm != null && gsm.units.Count > 0) {

				for (int i = 0; i < collider2DArray.Length; i++) {
					GameObject overlapped = collider2DArray [i].transform.gameObject;

					if ((overlapped.tag == "Item") || (overlapped.tag == "Enemy")) {
						isOverlap = true;
						break;
					}
				}
			} 
			// The delay lets a pushButton call arriving after this Update still turn the effect
			// yellow.
			Invoke("runParticle",0.06f);
		}
	}

	void runParticle(){
		//"Item"か"Enemy"のタップならエフェクトの色をYellowにする
		if (isOverlap||isButton) {
			// Cleared here so only the next effect after a button press is yellow.
			isButton = false;
			touchParticle.GetComponent<ParticleSystem>().startColor = Color.yellow;
		} else {
			//それ以外なら白
			touchParticle.GetComponent<ParticleSystem>().startColor = Color.white;
		}

		touchParticle.SetActive(true);
		touchParticle.GetComponent<ParticleSystem>().Play();
	}

	public void pushButton(){

		isButton = true;
		touchParticle.GetComponent<ParticleSystem>().startColor = Color.yellow;
	}
}
