/*
 * Controls one player unit, a ship or, with isPlane set, a plane. Start sets stats from unitData
 * and saveUnit, then loops forever: it waits for enemies, picks a target, slides a plane sideways
 * toward it, waits out pauses and some tutorial steps, and fires through BaseUnit every shotDelay
 * seconds. Update lifts a plane into place and counts down the boosts from runAtkUp and runDifUp.
 * Enemy bullets start _calcDamage, which rolls hit or miss, applies damage and asks
 * OperatingManager for HP-threshold lines. At zero HP the unit leaves gmanager.units and sinks or
 * vanishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerUnit : MonoBehaviour {

	public BaseUnit baseUnit;


	private GameSceneManager gmanager;
	private TutorialManager tManager;
	private OperatingManager oManager;
	
	private Emitter emitter;
	
	public Sprite damagedSprite;
	
	/// <summary>
	/// True when the target came from an enemy's isTarget flag; such a target is dropped once that
	/// flag clears. Random picks set it false.
	/// </summary>
	public bool hasTarget = false;
	public Transform target;
	private Transform explodePositions;

	public NameData nameData;
	public UnitData unitData;
	
	public SaveUnit saveUnit;

	public GameObject atkUpLabel;
	public GameObject difUpLabel;
	
	bool isAtkUp = false;
	bool isDifUp = false;
	
	float atkUpCount;
	float atkUp;	
	float difUpCount;
	float difUp;

	public bool isPlane;
	/// <summary>
	/// Side a plane covers: 0 takes enemies with posX up to 5, and 1 takes posX 3 or more, so
	/// columns 3 to 5 are shared by both.
	/// </summary>
	public int planePos;
	
	/// <summary>
	/// True while a plane is still climbing to its station; Update raises it until its local y
	/// passes -0.5.
	/// </summary>
	bool isMoving = false;

	/// <summary>
	/// World x at start; a plane with nothing to chase drifts back here.
	/// </summary>
	float defaltX;

	public Sprite planeCenter;
	public Sprite planeRight;
	public Sprite planeLeft;

	public int shotAudioNo;

	void Awake () {
	}

	IEnumerator Start () {
		this.baseUnit  = GetComponent<BaseUnit>();
		this.gmanager = Object.FindObjectOfType<GameSceneManager>();
		this.emitter = gmanager.emitter;
		this.tManager = gmanager.tManager;
		this.oManager = gmanager.oManager;

		// Its children are the random points for miss splashes and smoke.
		this.explodePositions = transform.FindChild("water_explode_position");

		baseUnit.gManager = gmanager;
		
		setUnitParams();

		defaltX = transform.position.x;

		target = null;

		SpriteRenderer planeSprite = null;
		if(isPlane){
			isMoving = true;

			planeSprite = transform.FindChild("plane").GetComponent<SpriteRenderer>();
		}

		// Each pass ends with a wait of shotDelay, so a unit fires at most once per shotDelay plus
		// any frames spent choosing or moving.
		while(true){
			// ターゲットの列挙	

			while(emitter.enemys == null || emitter.enemys.Count == 0){
				// While no enemies exist, a plane eases back toward defaltX at 1 unit per second,
				// and a ship sleeps 0.5 to 2 seconds between checks.
				if(this.isPlane){
					yield return new WaitForEndOfFrame();

					if(transform.position.x != defaltX){
						if(transform.position.x < defaltX){
							planeSprite.sprite = this.planeRight;
							transform.position += new Vector3(1f*Time.deltaTime, 0f, 0f);
							// Overshoot is clamped: with defaltX 2, x 1.99 and a 0.02 s frame, x
							// reaches 2.01 and is set back to 2.
							if(transform.position.x >= defaltX){
								transform.position = new Vector3(defaltX,
									                             transform.position.y ,
									                             transform.position.z);
							}
						}else{
							transform.position -= new Vector3(1f*Time.deltaTime, 0f, 0f);
							planeSprite.sprite = this.planeLeft;
							if(transform.position.x <= defaltX){
								transform.position = new Vector3(defaltX, 
									                             transform.position.y , 
									                             transform.position.z);		
							}
						}
					}else{
						planeSprite.sprite = this.planeCenter;
					}
				}else{
					yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2f));			
				}
			}
			
			// The first pass takes the first enemy flagged isTarget, which for a plane must also
			// lie in its posX column.
			for(int i = 0; i<emitter.enemys.Count; i++){		
				EnemyUnit enemy = (EnemyUnit)(emitter.enemys[i] as GameObject).GetComponent("EnemyUnit");
				if(enemy.isTarget){
					if(isPlane == true){
						if(planePos == 0){
							if(enemy.enemyData.posX <= 5){
								target = (emitter.enemys[i] as GameObject).transform;
								hasTarget = true;
								yield return new WaitForEndOfFrame();
								break;
							}
						}else if(planePos == 1){
							if(enemy.enemyData.posX >= 3){
								target = (emitter.enemys[i] as GameObject).transform;
								hasTarget = true;
								yield return new WaitForEndOfFrame();
								break;
							}						
						}
					}else{
						target = (emitter.enemys[i] as GameObject).transform;
						hasTarget = true;
						yield return new WaitForEndOfFrame();
						break;						
					}
				}
			}

			
			// The list can empty during the frame waited above; the unit then waits one shotDelay
			// and starts over.
			if(emitter.enemys.Count == 0){
					yield return new WaitForSeconds(baseUnit.shotDelay);
					continue;
			}
			
			// A plane keeps searching every frame, choosing at random among enemies in its column
			// with local y between 0 and 3, and drifts home while none qualifies.
			if(this.isPlane){
				while(target == null){
					yield return new WaitForEndOfFrame();
					
					ArrayList possible = new ArrayList();
					for(int i = 0; i<emitter.enemys.Count; i++){

						GameObject enemyObj = (emitter.enemys[i] as GameObject); 
						EnemyUnit enemyUnit = enemyObj.GetComponent<EnemyUnit>();
						if(enemyObj.transform.localPosition.y > 0f){
							if(enemyObj.transform.localPosition.y < 3f){
								
								if(this.planePos == 0){
									if(enemyUnit.enemyData.posX <= 5){
										possible.Add(enemyObj);
									}
								}else if(this.planePos == 1){
									if(enemyUnit.enemyData.posX >= 3){
										possible.Add(enemyObj);
									}								
								}
							
							}
						}						
					}
					
					if(possible.Count > 0){
						this.target = (possible[UnityEngine.Random.Range(0, possible.Count)] as GameObject).transform;
						yield return new WaitForEndOfFrame();
						this.hasTarget = false;		
					}else{
						if(transform.position.x != defaltX){
							if(transform.position.x < defaltX){
								planeSprite.sprite = this.planeRight;
								transform.position += new Vector3(1f*Time.deltaTime, 0f, 0f);
								if(transform.position.x >= defaltX){
									transform.position = new Vector3(defaltX,
										                             transform.position.y ,
										                             transform.position.z);
								}
							}else{
								transform.position -= new Vector3(1f*Time.deltaTime, 0f, 0f);
								planeSprite.sprite = this.planeLeft;
								if(transform.position.x <= defaltX){
									transform.position = new Vector3(defaltX, 
										                             transform.position.y , 
										                             transform.position.z);		
								}
							}
						}else{
							planeSprite.sprite = this.planeCenter;
						}								
					}

				}
			}else{
				if(target == null){
					
					// In the tutorial, after an enemy has died and before text 10, the first two
					// entries of gmanager.units are pinned to enemys[0] and enemys[1]; other units
					// pick at random.
					if (gmanager.isTutorial && tManager.enemyDeadFlg>0 && tManager.currentTxtNum<10) {
						if (gameObject == (GameObject)(gmanager.units[0])) {
							target = (emitter.enemys[0] as GameObject).transform;
							yield return new WaitForEndOfFrame();
							hasTarget = false;
						} else if (gameObject == (GameObject)(gmanager.units[1])) {
							target = (emitter.enemys[1] as GameObject).transform;
							yield return new WaitForEndOfFrame();
							hasTarget = false;
						} else {
							ArrayList possible = new ArrayList();
							for(int i=0; i<emitter.enemys.Count; i++){
								
								GameObject enemyObj = (emitter.enemys[i] as GameObject); 
								// Only enemies below local y 3 can be picked, matching the firing
								// check further down.
								if(enemyObj.transform.localPosition.y<3f){
									possible.Add(enemyObj);
								}						
							}
							
							if(possible.Count > 0){
								target = (possible[UnityEngine.Random.Range(0, possible.Count)] as GameObject).transform;
								yield return new WaitForEndOfFrame();
								hasTarget = false;		
							}
						}
					}else{
						ArrayList possible = new ArrayList();
						for(int i=0; i<emitter.enemys.Count; i++){
							
							GameObject enemyObj = (emitter.enemys[i] as GameObject); 
							if(enemyObj.transform.localPosition.y<3f){
								possible.Add(enemyObj);
							}						
						}
						
						if(possible.Count > 0){
							target = (possible[UnityEngine.Random.Range(0, possible.Count)] as GameObject).transform;
							yield return new WaitForEndOfFrame();
							hasTarget = false;		
						}					
					}
				}
			}
			
			if(target != null){

				EnemyUnit enemy = (EnemyUnit)target.GetComponent("EnemyUnit");
				// The target is dropped if it is already damaged, if it was a flagged target whose
				// flag has cleared, or if its local y is below -2.
				if(enemy.baseUnit.isDamaged || (hasTarget == true && enemy.isTarget == false) || target.transform.localPosition.y < -2f ){
					target = null;
					hasTarget = false;
				}

			
				if(isPlane == true){
					// A plane slides at 1 unit per second toward the target's x. It stops when it
					// reaches that x, loses the target, or has local x between -0.5 and 0.25.
					while(target != null && 
					      (transform.position.x 
					      != target.position.x) 
					      && !(transform.localPosition.x > -0.5f && transform.localPosition.x < 0.25f)){
						yield return new WaitForEndOfFrame();						
						if(transform.position.x < target.position.x){
							planeSprite.sprite = this.planeRight;
							transform.position += new Vector3(1f*Time.deltaTime, 0f, 0f);
							// A plane entering the central band is snapped to its near edge, -0.5
							// from the left or 0.5 from the right, and the approach ends, so
							// moving never carries it into the band.
							if(transform.localPosition.x > -0.5f && transform.localPosition.x < 0.5f){
								transform.localPosition = new Vector3(-0.5f, 
								                                      transform.localPosition.y, 
								                                      transform.localPosition.z);
								break;
							}
							if(transform.position.x >= target.position.x){
								transform.position = new Vector3(target.position.x,
								                                 transform.position.y , 
								                                 transform.position.z);
							}
						}else{
							transform.position -= new Vector3(1f*Time.deltaTime, 0f, 0f);
							planeSprite.sprite = this.planeLeft;
							if(transform.localPosition.x > -0.5f && transform.localPosition.x < 0.5f){
								transform.localPosition = new Vector3(0.5f, 
								                                      transform.localPosition.y , 
								                                      transform.localPosition.z);
								break;
							}
							if(transform.position.x <= target.position.x){
								transform.position = new Vector3(target.position.x, 
								                                 transform.position.y , 
								                                 transform.position.z);
							}
						}
					}
					
					planeSprite.sprite = this.planeCenter;
					
				}
			}
			
			// Only targets at local y 3 or below are fired on; a plane also drops a target that
			// has fallen below 0.
			if(target != null && (target.transform.localPosition.y <= 3f)){
				
				if(isPlane){
					if(target.transform.localPosition.y < 0f){
						target = null;
						yield return new WaitForSeconds(baseUnit.shotDelay);
						continue;
					}
				}
				
				// Firing is held, polling every shotDelay, while the game is not playing and
				// during tutorial texts 5 to 12.
				while(!gmanager.isPlaying){
					yield return new WaitForSeconds(baseUnit.shotDelay);
				}
				
				while(gmanager.isTutorial && tManager.tutoTxtNum >= 5
				      	&& tManager.tutoTxtNum <13){
					yield return new WaitForSeconds(baseUnit.shotDelay);				
				}
				
				// The muzzle is the first child of bullet_position, turned toward the target
				// before BaseUnit.Shot fires.
				Transform shotPosition = transform.FindChild("bullet_position").GetChild(0);

				shotPosition.LookAt2D(target, Vector2.up);
				
				
				// shotAudioNo picks the firing sound from 0 to 4; any other value plays none.
				switch(this.shotAudioNo){
					case 0:
					SingletonMonoBehaviour<SoundManager>.Instance.runSE(
								SingletonMonoBehaviour<SoundManager>.Instance.shotSAudioClip);
					break;
					
					case 1:
					SingletonMonoBehaviour<SoundManager>.Instance.runSE(
								SingletonMonoBehaviour<SoundManager>.Instance.shotAudioClip);
					break;
					
					case 2:
					SingletonMonoBehaviour<SoundManager>.Instance.runSE(
								SingletonMonoBehaviour<SoundManager>.Instance.shotLAudioClip);
					break;

					case 3:
					SingletonMonoBehaviour<SoundManager>.Instance.runSE(
								SingletonMonoBehaviour<SoundManager>.Instance.planeShotAudioClip);
					break;
					case 4:
					SingletonMonoBehaviour<SoundManager>.Instance.runSE(
								SingletonMonoBehaviour<SoundManager>.Instance.
								shotBeamAudioClip);
					break;
				}
				
				this.baseUnit.Shot(shotPosition);
			}
			
			
		yield return new WaitForSeconds(baseUnit.shotDelay);
		}
		
	}

	void Update(){

		// A plane rises at 2 units per second until its local y passes -0.5; both planePos values
		// share that height.
		if(this.isPlane && !baseUnit.isDamaged && isMoving){
			float targetPos;
			if(planePos == 0){
				targetPos = -0.5f;
			}else{
				targetPos = -0.5f;
			}
			transform.position += new Vector3(0f, Time.deltaTime*2f, 0);
			
			if(transform.localPosition.y > targetPos && isMoving){
				isMoving = false;
			}
		}	
		
		// While a boost is active its value is copied to BaseUnit each frame. When the boost
		// lapses, the label child with the prefab's name is destroyed and the bonus returns to 0.
		if(isAtkUp){
			baseUnit.atkUp = this.atkUp;
			atkUpCount -= Time.deltaTime;
			if(atkUpCount < 0f){
				isAtkUp = false;
				Destroy(transform.FindChild(atkUpLabel.name).gameObject);
				
			}
		}else{
			baseUnit.atkUp = 0f;
			this.atkUp = 0f;
		}
		
		if(isDifUp){
			difUpCount -= Time.deltaTime;
			if(difUpCount < 0f){
				isDifUp = false;
				Destroy(transform.FindChild(difUpLabel.name).gameObject);
			
			}
		}else{
			// difUp is not copied to BaseUnit; only _calcDamage reads it, adding it to defence.
			difUp = 0f;
		}
		
		
		
	}
	
	void setUnitParams(){

		baseUnit.maxHp = unitData.hp;
		baseUnit.hp = unitData.hp;
		
		// Stats are table base plus saved upgrades, while HP starts full at the table value alone.
		baseUnit.atk = unitData.attack + saveUnit.atk;
		baseUnit.def = unitData.deffence + saveUnit.dif;
		baseUnit.spe = unitData.speed + saveUnit.spd;
		
		// Below speed 10 the delay is linear: spe 4 gives (12-4)*0.1 = 0.8 s and spe 9 gives 0.3
		// s. From 10 up it is 0.1 + 1.5/spe: spe 10 gives 0.25 s and spe 30 gives 0.15 s.
		if(baseUnit.spe < 10f){
			baseUnit.shotDelay = (12f - baseUnit.spe)*0.1f;
		}else{
			baseUnit.shotDelay = 0.1f + 1.5f/baseUnit.spe;
		}
		
		baseUnit.rate = unitData.rate;
		
		baseUnit.speed = 0f;
		
		baseUnit.isGauge = true;
		
		
	}
	
	public void runAtkUp(){
		
		float up = 0f;
		float time = 0f;
		// With no row matching the stocked id, up and time stay 0 and the boost ends on the next
		// Update; with duplicate ids the last row wins.
		int id = GameDataManager.saveData.stockSecretWeaponAtk;
		SwAtkUpData[] table = GameDataManager.swAtkTable;
		
		for(int i = 0; i<table.Length; i++){
			if(table[i].id == id){
				up = table[i].up;
				time = table[i].time;
			}
		}
		
		atkUpCount = time;
		atkUp = up;
		
		isAtkUp = true;
		
		
		baseUnit.AtkUp(transform);
		StartCoroutine("showAtkLabel");
	}
	
	
	IEnumerator showAtkLabel(){
		
		
		// The copy keeps the prefab's name so Update can find and destroy it by name; it sits at
		// the prefab's position plus the unit's, at z -3.
		GameObject g = (GameObject)Instantiate(atkUpLabel, atkUpLabel.transform.position, Quaternion.identity);
		g.name = atkUpLabel.name;
		g.transform.parent = transform;
		g.transform.position += new Vector3(transform.position.x, transform.position.y, -3f);			
		
		yield return null;
	}
	
	
	public void runDifUp(){
		
		float up = 0f;
		float time = 0f;
		int id = GameDataManager.saveData.stockSecretWeaponDif;
		SwDifUpData[] table = GameDataManager.swDifTable;
		
		for(int i = 0; i<table.Length; i++){
			if(table[i].id == id){
				up = table[i].up;
				time = table[i].time;
			}
		}
		
		difUpCount = time;
		difUp = up;
		
		isDifUp = true;
		
		
		baseUnit.DifUp(transform);
		StartCoroutine("showDifLabel");
	}
	
	
	IEnumerator showDifLabel(){
		
		
		
		GameObject g = (GameObject)Instantiate(difUpLabel, difUpLabel.transform.position, Quaternion.identity);
		g.name = difUpLabel.name;
		
		g.transform.parent = transform;
		g.transform.position += new Vector3(transform.position.x, transform.position.y, -3f);			
		
		yield return null;
		
	}
	
	public void runHeal(){
		
		int id = GameDataManager.saveData.stockSecretWeaponHeal;	
		SwHealData[] table = GameDataManager.swHealTable;
		
		for(int i = 0; i<table.Length; i++){
			if(table[i].id == id){
				// Heals a percentage of max HP, capped at max: heal 30 with maxHp 200 and hp 100
				// gives 160.
				baseUnit.hp = baseUnit.hp +(table[i].heal*baseUnit.maxHp)/100f;
				if(baseUnit.hp > baseUnit.maxHp){
					baseUnit.hp = baseUnit.maxHp;
				}
			}
		}
		
		baseUnit.HealUp(transform);
		
	}

	void OnTriggerEnter2D(Collider2D c){
		
		string layerName = LayerMask.LayerToName(c.gameObject.layer);
		
		// Only colliders on the layer named Bullet(Enemy) cause damage.
		if(layerName == "Bullet(Enemy)"){
			StartCoroutine(_calcDamage(c));
		}
	}
	
	IEnumerator _calcDamage(Collider2D c){
		
		
		
		// Hits on a unit that has already sunk are ignored.
		if(this.baseUnit.isDamaged) yield break;
		
		float rand = UnityEngine.Random.Range(0f, 100f);

		Bullet bullet = null;
		
		// The bullet is looked up by the collider's own instance id, then by its parent's; unknown
		// colliders are ignored.
		if (!gmanager.bullets.TryGetValue(c.gameObject.GetInstanceID(), out bullet) 
		    && !gmanager.bullets.TryGetValue(c.transform.parent.gameObject.GetInstanceID(), out bullet)) {
			yield break;
		}
		
		// Beams survive the contact; other bullets are removed at once, hit or miss.
		if (!bullet.isBeam) {
			bullet.deleteBullet();
		}
		yield return null;

		// rand runs from 0 to 100, so bullet.rate works as a hit chance in percent.
		if(rand < bullet.rate){
			
			if(bullet.isPlane){
				SingletonMonoBehaviour<SoundManager>.Instance.runSE(
					SingletonMonoBehaviour<SoundManager>.Instance.
					damagedByPlaneAudioClip);
			}else{
				SingletonMonoBehaviour<SoundManager>.Instance.runSE(
					SingletonMonoBehaviour<SoundManager>.Instance.
					hitAudioClip);
			}

			yield return null;
			// Another hit may have sunk the unit during the frames waited here.
			if(this.baseUnit.isDamaged) yield break;
			
			this.baseUnit.ExplosionS();
			
			// Power and defence each vary by ±25%, and defence counts at a third, with damage
			// never below 1. With power 30, def plus difUp 30 and both rolls 1.0, damage is 30 −
			// 10 = 20.
			float damage = bullet.power*UnityEngine.Random.Range(0.75f, 1.25f) 
				- (this.baseUnit.def + difUp)*UnityEngine.Random.Range(0.75f, 1.25f)/3f;
		
			if(damage < 1f){
				damage = 1f;
			}
	
			
			// Lines are chosen from HP before and after the hit. A falling plane uses row 8. A
			// ship uses rows 6–7 when sinking, otherwise the lowest quarter line crossed: 1/4
			// gives rows 4–5, 2/4 rows 2–3 and 3/4 rows 0–1, since Range excludes its upper bound.
			// For example, with maxHp 100, hp 80 and damage 60, the drop to 20 crosses 1/4.
			if(isPlane){
				if(baseUnit.hp - damage <= 0f){
					OperatorData operatorData = GameDataManager.operatorTable[8];

					if(operatorData.priority > this.oManager.currentPriority){
						string message = operatorData.message;
						this.oManager.showMessage(
						message,
						operatorData.txtName,
						operatorData.image,
						operatorData.priority);
					}
				}
			}else{
				if(baseUnit.hp - damage <= 0f){
					
					OperatorData operatorData = GameDataManager.operatorTable[UnityEngine.Random.Range(6, 8)];

					if(operatorData.priority > this.oManager.currentPriority){
						// Ship lines have their [UNIT] and [NAME] placeholders filled; the plane
						// line is shown as stored.
						string message = operatorData.message.Replace(
						"[UNIT]", this.unitData.unitname).Replace(
						"[NAME]", this.nameData.nameName);
						this.oManager.showMessage(
						message,
						operatorData.txtName,
						operatorData.image,
						operatorData.priority);
					}					
					
				}else if(baseUnit.hp - damage <= baseUnit.maxHp*1f/4f
				         && baseUnit.hp > baseUnit.maxHp*1f/4f){
					
					OperatorData operatorData = GameDataManager.operatorTable[UnityEngine.Random.Range(4, 6)];
					
					if(operatorData.priority > this.oManager.currentPriority){
						string message = operatorData.message.Replace(
							"[UNIT]", this.unitData.unitname).Replace(
							"[NAME]", this.nameData.nameName);
							this.oManager.showMessage(
							message,
							operatorData.txtName,
							operatorData.image,
							operatorData.priority);
					}
							
					
				}else if(baseUnit.hp - damage <= baseUnit.maxHp*2f/4f
				         && baseUnit.hp > baseUnit.maxHp*2f/4f){
					
					
					OperatorData operatorData = GameDataManager.operatorTable[UnityEngine.Random.Range(2, 4)];
					
					if(operatorData.priority > this.oManager.currentPriority){
						string message = operatorData.message.Replace(
							"[UNIT]", this.unitData.unitname).Replace(
							"[NAME]", this.nameData.nameName);
							this.oManager.showMessage(
							message,
							operatorData.txtName,
							operatorData.image,
							operatorData.priority);
					}
				}else if(baseUnit.hp - damage <= baseUnit.maxHp*3f/4f
				         && baseUnit.hp > baseUnit.maxHp*3f/4f){
					
					OperatorData operatorData = GameDataManager.operatorTable[UnityEngine.Random.Range(0, 2)];

					if(operatorData.priority > this.oManager.currentPriority){
						string message = operatorData.message.Replace(
							"[UNIT]", this.unitData.unitname).Replace(
							"[NAME]", this.nameData.nameName);
							this.oManager.showMessage(
							message,
							operatorData.txtName,
							operatorData.image,
							operatorData.priority);
					}
				}
			}
			
			
			
			
			
			baseUnit.hp = baseUnit.hp - damage;
			
			// In the tutorial HP is floored at a tenth of max, so with a positive maxHp the
			// sinking check below cannot pass.
			if (gmanager.isTutorial && baseUnit.hp < baseUnit.maxHp/10f) {
				baseUnit.hp = baseUnit.maxHp/10f;
			}
			
			if(baseUnit.hp <= 0f){
				
				SingletonMonoBehaviour<SoundManager>.Instance.runSE(
					SingletonMonoBehaviour<SoundManager>.Instance.
					damagedAudioClip);
				
				this.baseUnit.Explosion();

				// The unit leaves the live list before the game-over check, so losing the last
				// unit ends the game. Only ships add to damagedShipCount.
				gmanager.units.Remove(gameObject);


				if(!isPlane){
					this.gmanager.damagedShipCount++;
				}

				if(gmanager.units.Count <= 0){
					gmanager.GameOver();
				}
				
				// Once set, the isDamaged flag makes targeting drop this unit and later hits
				// return early.
				baseUnit.isDamaged = true;
				baseUnit.isGauge = false;
				yield return null;
				StartCoroutine(unitDead());
			}
		}else{
			
			// A miss plays smoke on land for a plane or a water splash for a ship, at a random
			// child of water_explode_position.
			if(isPlane){
				SingletonMonoBehaviour<SoundManager>.Instance.runSE(
					SingletonMonoBehaviour<SoundManager>.Instance.missOnLandAudioClip);
				this.baseUnit.Smork(this.explodePositions.GetChild(
							Random.Range(0, this.explodePositions.childCount)));
			}else{
				SingletonMonoBehaviour<SoundManager>.Instance.runSE(
					SingletonMonoBehaviour<SoundManager>.Instance.missAudioClip);
				this.baseUnit.WaterExplode(this.explodePositions.GetChild(
							Random.Range(0, this.explodePositions.childCount)));
			}

			yield return null;
			
		}
	}
	
	IEnumerator unitDead(){
		yield return null;
		// The wreck drifts along its own down direction at 0.375 units per second, and its gauge
		// is hidden.
		GetComponent<Rigidbody2D>().velocity = (Vector2)(-this.transform.up.normalized*0.375f);

		Transform gauge = this.transform.FindChild("Gauge");
		if(gauge != null){
			gauge.gameObject.SetActive(false);
		}
		
		yield return null;
		
		// A ship shows its damaged sprite, explodes after 2 s and is deactivated 0.5 s later,
		// while a plane is deactivated at once.
		if(!isPlane){
			GetComponent<SpriteRenderer>().sprite = this.damagedSprite;
			yield return new WaitForSeconds(2f);

			destroyWithExplode();
			yield return new WaitForSeconds(0.5f);

			destroyBody();
			yield return null;			
		}else{
			this.gameObject.SetActive(false);
			yield return null;	
		}
		
	}
	
	void destroyWithExplode(){
		SingletonMonoBehaviour<SoundManager>.Instance.runSE(
			SingletonMonoBehaviour<SoundManager>.Instance.shipDamagedAudioClip);
		this.baseUnit.Explosion();
	}
	
	void destroyBody(){
		gameObject.SetActive(false);
	}

}
