/*
 * Moves a fired projectile, leaves a trail of smoke sprites behind it, and destroys itself after
 * lifeTime seconds. gManager must be assigned before Start runs; BaseUnit._Shot sets it right
 * after Instantiate. deleteBullet stops further hits at once, and shortly afterwards removes the
 * bullet from the manager's registry.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// DESCRIPTION     : Bullet class implementation
/// </summary>

public class Bullet : MonoBehaviour {

	
	public GameObject smokePrefab;
	
	public int speed = 10;
	public float lifeTime = 2f;
	public float power = 1f;
	public float rate;
	
	public bool smokeFlag = true;
	private float smokeCount = 0;
	public float smokeDeleteTime = 0.5f;
	public float smokeAppearTime = 0.03f;
	public bool isPlane;
	public bool isBeam;
	
	private Transform smokeFolder;
	public GameSceneManager gManager;

	void Awake(){

	}
	
	void Start () {
		smokeFolder = gManager.smokeFolder;
		
		//velocity設定
		if(! isBeam){
			// Beams get no velocity because they stay parented to the firing muzzle.
			rigidbody2D.velocity = transform.up.normalized * speed;
		}		
		if(gManager.isLowDevice){
			// Doubling the interval roughly halves the number of smoke sprites on low-end devices.
			smokeAppearTime = smokeAppearTime *2;

		}
		
		Destroy(gameObject, lifeTime);
	}

	void Update () {
		if(smokeFlag){
			smokeCount += Time.deltaTime;
			if(smokeCount > smokeAppearTime){
				smokeCount = 0;
				StartCoroutine("showSmoke");
			}
		}
	}
	
	/// <summary>
	/// The collider is disabled immediately so no further hits register. Removal and deactivation
	/// follow 0.14 seconds later.
	/// </summary>
	public void deleteBullet(){
		this.GetComponent<BoxCollider2D>().enabled = false;
		Invoke("delete",0.14f);
	}
	
	private void delete(){
		gManager.bullets.Remove(gameObject.GetInstanceID());
		gameObject.SetActive(false);
	}
	
	IEnumerator showSmoke()
	{
		yield return null;
		
		// The smoke is kept inactive while it is configured, then placed 0.2 below the bullet
		// before being shown.
		GameObject smoke = (GameObject)Instantiate(smokePrefab, new Vector3(0,0,0), Quaternion.identity);
		smoke.transform.parent = smokeFolder;
		smoke.SetActive(false);
		yield return null;
		smoke.name = smokePrefab.name;
		smoke.GetComponent<BulletSmoke>().__deleteTime = smokeDeleteTime;
		smoke.transform.position =  new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		smoke.transform.localPosition -= new Vector3(0,0.2f,0);
		smoke.SetActive(true);
		yield return null;
		
	}
}
