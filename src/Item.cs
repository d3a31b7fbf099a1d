/*
 * A pickup that grows in from zero scale, drifts down outside the tutorial, flashes during its
 * last second and is destroyed after deleteTime unless collected. GameSceneManager.getItem sends
 * it toward the first unit, and its trigger then credits score, a named counter or tutorial
 * progress once before destroying it.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	public GameSceneManager gmanager;
	TutorialManager tManager;
	OperatingManager oManager;

	public SpData itemData;

	public bool taped = false;
	bool isGet = false;
	float showCount = 0;
	public float deleteTime = 10.0f;
	float defaultScale = 0f;
	float timeFromAppear = 0f;
	bool flashFlag = false;
	SpriteRenderer sr;
	bool itemAdded = false;
	
	void Awake()
	{
		
	}
	
	// Use this for initialization
	void Start () {
		// Items above y 5 skip this setup, and Update skips them too.
		if(transform.position.y > 5) return;
		tManager = gmanager.tManager;
		oManager = gmanager.oManager;
		sr = GetComponent<SpriteRenderer>();
		defaultScale = transform.localScale.x;
		
		// The item starts at zero scale and grows in Update by 0.5 per second up to its prefab
		// scale.
		transform.localScale = new Vector3(0, 0, 1);
		
		if(gmanager.isTutorial){
			rigidbody2D.velocity = Vector3.up.normalized * 0f;
		}else{
			rigidbody2D.velocity = Vector3.up.normalized * 0.275f * -1;
			
			// deleteItem returns without effect if the item was collected first.
			Invoke("deleteItem", deleteTime);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.y > 5) return;
		if(isGet){
			// A collected item shrinks each frame while it flies toward the unit.
			transform.localScale /= 1f + Time.deltaTime*1.5f;
			return;
		}
		
		if(transform.localScale.x < defaultScale){
			transform.localScale += new Vector3(Time.deltaTime/2, Time.deltaTime/2, 0);
			if(transform.localScale.x > defaultScale)
				transform.localScale = new Vector3(defaultScale, defaultScale, 1);
		}
		if(!isGet){
			timeFromAppear += Time.deltaTime;
			float toDelete = deleteTime - timeFromAppear;
			
			// In the last second, showCount swings between 0 and 1 at 10 per second, toggling
			// alpha about every 0.1 s.
			if(toDelete < 1){
				if(!flashFlag){
					showCount -= Time.deltaTime*10;
					if(showCount < 0){
						flashFlag = true;
						sr.color = new Color(1,1,1,0);
					}			
				}else{
					showCount += Time.deltaTime*10;
					if(showCount > 1){
						flashFlag = false;
						sr.color = new Color(1,1,1,1);
					}
				}
			}	
		}
	}
	
	
	public void getItem()
	{
		if(gmanager.units.Count <= 0) return;
		
		Transform target = ((GameObject)gmanager.units[0]).transform;
		Vector3 v = target.position - transform.position; // 引いた
		// The item moves at 12 units per second toward units[0], the first ship placed.
		rigidbody2D.velocity = v.normalized * 12.0f;
		
		isGet = true;
		
	}

	void OnTriggerEnter2D(Collider2D c) {
		// itemAdded makes overlapping triggers credit the item only once.
		if(itemAdded)return;
		string layerName = LayerMask.LayerToName(c.gameObject.layer);
		
		if(layerName == "cPlayer" || layerName == "Plane"){
			itemAdded = true; 
			
			if(gmanager.isTutorial){
				tManager.buttonTapFlg++;
				
				// The ninth pickup or tap count advances the tutorial.
				if(tManager.buttonTapFlg == 9){
					tManager.tutorialNext();
				}
			}else{
				if(itemData.category == 0){
					FindObjectOfType<Score>().AddPoint(itemData.getscore);
					OperatorData oData = GameDataManager.operatorTable[19];
					oManager.showMessage(oData.message, oData.txtName, oData.image, oData.priority);
				}else{
					// The counter is chosen by the GameObject's name.
					if(name == "kamameshi"){
						gmanager.getKamameshi++;
					}else if(name == "engidaruma"){
						gmanager.getDaruma++;
					}else if(name == "yakimanju"){
						gmanager.getYakimanju++;
					}
					
					OperatorData oData = GameDataManager.operatorTable[20];
					oManager.showMessage(oData.message, oData.txtName, oData.image, oData.priority);
				}
			}
			Destroy(gameObject);	
		}
	}
	void deleteItem()
	{
		if(isGet) return;
		Destroy(gameObject);
	}
}
