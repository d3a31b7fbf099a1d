/*
 * Builds the stage's water and land backgrounds, then scrolls them phase by phase. resetPosition
 * must run first: it loads stage data, instantiates one land per phase, and only then lets Update
 * work. During a phase, the active land's texture offset loops. After changePhase is called, the
 * offset keeps scrolling until it reaches a stopping boundary, and loopStoped freezes it.
 * changeTransform then slides this container down 6 units so the next land takes its place, and
 * after that scrolling resumes on the new land. On boss stages, movement halts at the last phase,
 * and isMoving tells the water to reverse.
 */
using UnityEngine;
using System.Collections;


public class Backgrounds : MonoBehaviour {
	

	public bool isMoving;

	private int phaseCount;
	private float speed = 0.03f;
	private GameObject[] lands;
	public int currentPhase = 1;
	public float currentY;
	public float currentOffset;
	public float currentYInPhase;
	private OperatingManager oManager;
	private float tileY = 4f;
	public int phaseNum;
	public bool isChangePhase;
	public bool isLoopStop;
	
	public bool bossStageFlag;
	public bool midBossFlg;
	private bool loopStart;
	private GameSceneManager gManager;
	// Use this for initialization
	void Start () {
		// Start scales the base speed once using the initial tileY of 4, so 0.03 becomes 0.12.
		// Later changes to tileY in Update do not affect this value.
		speed = speed * tileY;
		currentY = 0.0f;
		currentOffset = 0.0f;
		currentYInPhase = 0.0f;
		phaseCount = 0;
		isChangePhase = false;
		isLoopStop = false;
	}
	
	/// <summary>
	/// Until this runs, lands is unset and Update returns early because loopStart is false.
	/// </summary>
	public void resetPosition(){
		gManager = FindObjectOfType<GameSceneManager>();
		oManager = gManager.oManager;
		phaseNum = gManager.stageData.phaseNum;
		if(gManager.stageData.bossFlg == 0){
			bossStageFlag = false;
		} else {
			bossStageFlag = true;
		}
		Vector2 offset = new Vector2(0, 0);
		setBgImages();
		
		for(int i=0; i< lands.Length; i++){
			lands[i].renderer.sharedMaterial.SetTextureOffset("_MainTex",offset);
			// Lands are stacked 6 units apart vertically, which matches the 6-unit slide in
			// changeTransform, and each one gets a slightly lower z. Only the first land starts
			// active.
			lands[i].transform.localPosition = new Vector3(0f, 6*i, (3-0.1f*i));				
			if(i > 0){
				lands[i].SetActive(false);
			}
		}

		this.transform.localPosition = new Vector3(0f, 0, 0);
		loopStart = true;
	}
	
	void setBgImages(){
		ArrayList landList = new ArrayList();
		
		//ステージのデータ取得
		int stageId = GameDataManager.stageId;
		// Finds the stage row by id, and falls back to indexing the table directly with stageId.
		string water_img = (System.Array.Find(GameDataManager.stageTable, s => s.id == stageId) ?? GameDataManager.stageTable[stageId]).water_img;
		
		//BGの下を表示
		GameObject waterPrefab  = (GameObject)Resources.Load("Prefabs/BackGrounds/"+water_img);
		GameObject water = (GameObject)Instantiate( waterPrefab, new Vector3(0f, 0f, 4f), Quaternion.identity);
		water.transform.parent = this.transform.parent;
		
		//陸地を表示
		for(int i=0; i<GameDataManager.phaseTable.Length; i++ ){
			if( GameDataManager.phaseTable[i].stage == stageId ){
				string land_img = GameDataManager.phaseTable[i].land_img;
				GameObject prefab  = (GameObject)Resources.Load("Prefabs/BackGrounds/"+land_img);
				GameObject land = (GameObject)Instantiate( prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
				land.transform.parent = this.transform;
				landList.Add(land);
			}
		}
		lands = (GameObject[])landList.ToArray(typeof(GameObject));
	}
	
	// Update is called once per frame
	void Update () {
		if(! loopStart){
			return;
		}
		// On a boss stage, everything stops once the final phase is reached. For example, with
		// phaseNum 3 this happens when phaseCount is 2.
		if((phaseCount+1) == phaseNum && bossStageFlag){
			isMoving = false;
			return;
		}else{
			isMoving = true;
		}
		
		tileY = lands[phaseCount].renderer.sharedMaterial.mainTextureScale.y;
		if(!isLoopStop){
			changeOffset();
		}
		if(isChangePhase){
			changeTransform();			
		}
	}
	
	/// <summary>
	/// Reveals the next land ahead of the slide, which requires phaseCount+1 to be a valid index
	/// into lands. Scrolling then keeps going until changeOffset reaches a stopping boundary.
	/// </summary>
	public void changePhase(){
		isChangePhase = true;
		lands[phaseCount+1].SetActive(true);
	}
	
	/// <summary>
	/// In normal scrolling the offset wraps at 1.0. During a phase change with midBossFlg set,
	/// scrolling stops at the next quarter boundary: for example, an offset of 0.6 advances until
	/// it passes 0.75, then snaps to 0.75 and stops. Without midBossFlg, scrolling stops at 1.0, or
	/// immediately at 0 or 0.5.
	/// </summary>
	void changeOffset(){
		if(isChangePhase){
			if(midBossFlg){
				if(currentOffset == 0.0f || currentOffset == 0.25f || currentOffset == 0.50f || currentOffset == 0.75f || currentOffset == 1.0f || currentOffset == 1.25f || currentOffset == 1.50f || currentOffset == 1.75f){
					loopStoped(0.0f);
				}	else if(currentOffset > 1.75f){
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					if(currentOffset > 2.0f){
						loopStoped(currentOffset-2.0f);
						currentOffset = 0.0f;
					}
				}	else if(currentOffset > 1.50f){
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					if(currentOffset > 1.75f){
						loopStoped(currentOffset-1.75f);
						currentOffset = 1.75f;
					}
				}	else if(currentOffset > 1.25f){
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					if(currentOffset > 1.50f){
						loopStoped(currentOffset-1.50f);
						currentOffset = 1.50f;
					}
				}	else if(currentOffset > 1.0f){
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					if(currentOffset > 1.25f){
						loopStoped(currentOffset-1.25f);
						currentOffset = 1.25f;
					}
				}	else if(currentOffset > 0.75f){
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					if(currentOffset > 1.0f){
						loopStoped(currentOffset-1.0f);
						currentOffset = 1.0f;
					}
				}	else if(currentOffset > 0.50f){
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					
					if(currentOffset > 0.75f){
						loopStoped(currentOffset-0.75f);
						currentOffset = 0.75f;
					}
				}	else if(currentOffset > 0.25f){
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					
					if(currentOffset > 0.50f){
						loopStoped(currentOffset-0.50f);
						currentOffset = 0.50f;
					}
				} else{
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					
					if(currentOffset > 0.25f){
						loopStoped(currentOffset-0.25f);
						currentOffset = 0.25f;
					}
				} 
			} else {
				if(currentOffset == 0.0f || currentOffset == 0.50){
					loopStoped(0.0f);
				}	else {
					currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
					currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
					
					if(currentOffset > 1.0f){
						loopStoped(currentOffset-1.0f);
						currentOffset = 0;
					}
				} 
			}
		}else{
			currentOffset = currentOffset+ Time.deltaTime * speed * tileY /4;
			currentYInPhase = currentYInPhase+ Time.deltaTime * speed /2;
			
			if(currentOffset > 1.0f){
				float remain = currentOffset-1.0f;
				currentOffset = remain;
			}
		}
		
		// The applied offset is twice currentOffset, so a 0.5 step in currentOffset shifts the
		// texture by one full unit.
		Vector2 offset = new Vector2(0, currentOffset*2);
		lands[phaseCount].renderer.sharedMaterial.SetTextureOffset("_MainTex",offset);
	}
	
	/// <summary>
	/// Sets isLoopStop, which skips changeOffset in later frames and lets changeTransform start the
	/// slide. It also restarts currentYInPhase for the slide.
	/// </summary>
	void loopStoped( float remain){
		isLoopStop = true;
		currentYInPhase = 0.0f;
		currentPhase ++;
	}

	/// <summary>
	/// Moves the container down at speed*3 until its y passes -6*(phaseCount+1). For example, at
	/// 0.36 units per second, the first transition covers 6 units in about 16.7 seconds.
	/// </summary>
	void changeTransform(){
		if(isChangePhase && isLoopStop){
			// Shows the boss message in the single frame where currentYInPhase crosses 0.5, and
			// only when the next phase is the last one and the stage is not a tutorial.
			if(!gManager.isTutorial && phaseCount+2 == phaseNum && currentYInPhase < 0.5 &&  currentYInPhase + Time.deltaTime * speed /2 >= 0.5){
				oManager.showBossMessage();
			}
			currentY = currentY - Time.deltaTime * speed *3;
			currentYInPhase = currentYInPhase + Time.deltaTime * speed /2;
			
			// Snaps exactly to the land boundary, clears the transition flags, hides the land that
			// was left, and advances phaseCount so Update uses the new land.
			if(currentY < -6*(phaseCount+1)){
				float endY = -6*(phaseCount+1);
				currentYInPhase = 1f;
				currentY = endY;
				
				isLoopStop = false;
				isChangePhase = false;
				midBossFlg = false;
				lands[phaseCount].SetActive(false);
				phaseCount ++;
			}
			transform.position =  new Vector3(transform.position.x, currentY, transform.position.z);
		}
	}
}
