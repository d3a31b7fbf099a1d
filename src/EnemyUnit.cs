/*
 * Runs one enemy from spawn to death. Start takes its references from gmanager and waits for
 * hasStart. It then sets stats from unitData, starts moving, and loops forever, firing from a
 * random turret at a random player unit every shotDelay seconds. Update stops and restarts the
 * enemy along with the background, halts enemies at stopY, turns tanks straight down and shows one
 * speech bubble. Hits come through OnTriggerEnter2D into calcDamage; at zero hp the enemy
 * explodes, leaves emitter.enemys, runs enemyDead, may drop an item and may call GameClear.
 * TutorialManager state gates firing, targeting and death at several steps.
 */
using UnityEngine;
using System.Collections;
       
public class EnemyUnit : MonoBehaviour {
	
	/// <summary>
	/// Shared stats and effects object for this enemy; Start fetches it from the same GameObject
	/// and hands it gmanager.
	/// </summary>
	public BaseUnit baseUnit;
	public GameSceneManager gmanager;
	private TutorialManager tManager;
	private OperatingManager oManager;
	public EnemyData enemyData;
	public EnemyUnitData unitData;
	public Emitter emitter;
	private Backgrounds bg;
	public float startBgPosition;
    /// <summary>
    /// Movement speed saved in Start, so Update and destroyBody can restore it after baseUnit.speed
    /// was set to zero.
    /// </summary>
    private float speed;
	/// <summary>
	/// Last direction passed to Move; the stop and restart code calls Move with it to keep the
	/// heading.
	/// </summary>
	private Vector2 unitDirection;
	
	public Sprite damagedSprite;
	public GameObject target;
	/// <summary>
	/// GameSceneGUIManager only toggles the target mark while this is true; setTarget and
	/// removeTarget clear it, and each firing cycle sets it again.
	/// </summary>
	public bool canSetTarget = true;
	public bool isTarget;
	private bool isMoving;
	
	/// <summary>
	/// When true, enemyDead and destroyBody act on the turret instead of the body.
	/// </summary>
	public bool turrentFlg;
	public bool isTank;
	/// <summary>
	/// World x where a tank stops angling sideways and heads straight down.
	/// </summary>
	public float tankTargetPosition;
	public bool isShip;
	
	public bool deleteFlag; //完全に敵を削除するフラグ
	
	/// <summary>
	/// Chooses the firing sound, 0 to 4; any other value fires silently.
	/// </summary>
	public int shotAudioNo;
	public float y;
	private bool messageFlg; //ほんの敵などの特定のメッセージが一回だけでる 
	/// <summary>
	/// Start, Update and OnTriggerEnter2D do nothing until this is true, and nothing in this class
	/// sets it.
	/// </summary>
	public bool hasStart;
	/// <summary>
	/// Child transforms used as random points for hit, miss and smoke effects.
	/// </summary>
	private Transform explodePositions;

		  
	// オブジェクトが生成される前に一度だけ呼び出します。
	void Awake(){
	}
	
	// 最初のフレームレートの更新の前に呼び出します。
	IEnumerator Start () {
		
		// 各パラメータをセットしておく
		baseUnit = (BaseUnit)GetComponent ("BaseUnit");
		// gmanager must already be assigned here, since every other reference is read from it.
		emitter = gmanager.emitter;
		tManager = gmanager.tManager;
		oManager = gmanager.oManager;
		baseUnit.gManager = gmanager;
		bg = gmanager.bgs;
		
		explodePositions = transform.FindChild("explode_position");

		// Checks once per frame; stats, movement and firing all wait for hasStart.
		while(!hasStart){
			yield return new WaitForEndOfFrame();
		}
		if(enemyData.clearflag == 1 && !gmanager.isTutorial){ //ほんの敵の出現でお知らせ
			oManager.showMidMessage();
		}
		
		// Speed always starts at 0.36 and is saved so later restarts reuse it.
		baseUnit.speed = 0.36f; //この敵のスピードを0.36から始める
		speed = baseUnit.speed;
		startBgPosition = bg.currentYInPhase;
		setUnitParams();
		
		// Tanks move down and inward at 2:1. Unrotated on the left (up = (0,1)), the direction is
		// (1,-2) and the velocity is about 2.24 times speed, because Move does not normalize.
		if(isTank){
			if(transform.position.x < 0){
				 Move( -transform.up.normalized * 2 + transform.right.normalized );
			}else{
				Move(-transform.up.normalized * 2 - transform.right.normalized);
			}
		}else{
			Move( -transform.up.normalized );
		}
		
		// 初発射の間隔をあける
		Transform targetUnit = null;
		// shotDelay is already set by setUnitParams, so the first shot comes one delay after
		// moving starts.
		yield return new WaitForSeconds(baseUnit.shotDelay);
		
		//攻撃用のモーションを配列に入れる
		ArrayList shotPositions = new ArrayList();
		// The main "turret" child plus every child named "turret" under "turretSub"; each shot
		// picks one at random.
		Transform turret = transform.FindChild("turret");
		shotPositions.Add(turret);
		
		Transform subPos = transform.FindChild("turretSub");
		if(subPos != null){
			for(int i = 0; i < subPos.childCount; i++){
				Transform tf = subPos.GetChild(i);
				if(tf.name == "turret"){
						shotPositions.Add(tf); 
				}
			}
		}
		
		yield return null;

		// Never exits. While baseUnit.isDamaged stays true, the loop waits in the isDamaged check
		// and fires no more.
		while(true){
			// With no player units left, it only waits for the next cycle.
			if(gmanager.units == null || gmanager.units.Count == 0){
				
			}else{
				// Boss-phase enemies (clearflag above 0) pick a new random target every cycle;
				// others keep theirs until it is damaged or low.
				if(targetUnit == null || enemyData.clearflag > 0){ //本体も同じくヒットエリア外まで狙うようにする
					targetUnit = ((GameObject)gmanager.units[ Random.Range(0, gmanager.units.Count)]).transform;
				}   
				
				// Fires only while local y is at most 3 and world y is at least -2.
				if(transform.localPosition.y > 3 || transform.position.y < -2){
					
				}else{
					while(!gmanager.isPlaying){
						yield return new WaitForSeconds(baseUnit.shotDelay);
					}
					
					// The target is swapped if it is damaged or below y -2; the new pick is not
					// checked again before firing.
					PlayerUnit unit = (PlayerUnit)targetUnit.GetComponent("PlayerUnit"); //本体がやられたらもう一度狙う
					if(unit.baseUnit.isDamaged || targetUnit.transform.position.y < -2){
						targetUnit = ((GameObject)gmanager.units[ Random.Range(0, gmanager.units.Count)]).transform;
					}
					
					// During tutorial text numbers 5 to 12 the enemy holds fire.
					while(gmanager.isTutorial && (tManager.tutoTxtNum > 4 && tManager.tutoTxtNum < 13)){
						yield return new WaitForSeconds(baseUnit.shotDelay);
					}
					
					// Also holds fire while the game runs faster than normal speed.
					while(Time.timeScale > 1){
						yield return new WaitForSeconds(baseUnit.shotDelay);
					}
					
					while(baseUnit.isDamaged){
						yield return new WaitForSeconds(baseUnit.shotDelay);
					}
					
					Transform shotTurret = (Transform)shotPositions[ Random.Range(0, shotPositions.Count)];
					// Turns the chosen turret toward the target, so its "bulletposition" child
					// points the shot at it.
					shotTurret.LookAt2D(targetUnit, Vector2.up);
					
					Transform shotPosition = shotTurret.FindChild("bulletposition");
					//、ここで弾の攻撃音を鳴らす
					switch(shotAudioNo){
					case 0:
						SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.shotSAudioClip );
						break;
					case 1:
						SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.shotAudioClip );
						break;
					case 2:
						SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.shotLEnemyAudioClip );
						break;
					case 3:
						SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.planeShotAudioClip );
						break;
					case 4:
						SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.shotBeamAudioClip );
						break;
					}
					
					baseUnit.Shot(shotPosition);
					
				}
				
			}
			// Re-enabling canSetTarget after the wait means a second tap toggle is accepted only
			// after up to one shotDelay.
			yield return new WaitForSeconds(baseUnit.shotDelay);
			canSetTarget = true;
		}
		
	}
	
	//enemyDataとunitDataのraleをもとに、unitのパラメータを決める
	private void setUnitParams(){
		//ユニットのステータス（偶数+ゲージ値）及び、shotDelayを決める
		baseUnit.maxHp = unitData.hp * gmanager.enemyParamWeight;
		baseUnit.hp = unitData.hp * gmanager.enemyParamWeight;
		baseUnit.atk = unitData.attack * gmanager.enemyParamWeight;
		baseUnit.def = unitData.deffence * gmanager.enemyParamWeight;
		baseUnit.spe = unitData.speed;
		
		// Below 10 the delay falls linearly, e.g. spe 4 gives 0.8 s and spe 9 gives 0.3 s. From 10
		// up it is 0.1 + 1.5/spe, e.g. 10 gives 0.25 s and 30 gives 0.15 s.
		if(baseUnit.spe < 10){
			baseUnit.shotDelay = (12 - baseUnit.spe) * 0.1f;
		}else{
			baseUnit.shotDelay = 0.1f + 1.5f / baseUnit.spe;
		}
		
		baseUnit.rate = unitData.rate;
		
		//ゲージを出す
		baseUnit.isGauge = true;
	}
	
	void Update(){
		if(!hasStart){return;}
		
		if(isTarget){
			// Drops the target mark once the enemy passes below local y -2.
			if(transform.localPosition.y < -2){
				removeTarget();
			}
		}
		
		//敵の決まったセリフを喋る
		if(!baseUnit.isDamaged){
			// messageFlg is set even when the 25% roll fails, so each enemy gets at most one
			// chance. Random.Range on ints excludes the top, so entries 20 to 31 are used.
			if(transform.localPosition.y < 2 && !messageFlg && !gmanager.isTutorial){ //ほんの敵と戦艦
				if(Random.value < 0.25f){ //どうせだから、ほんの敵だけ確立で喋るようにしよう
				gmanager.showMessage( transform, GameDataManager.fukidashiTable[Random.Range(20, 32)].message );
				}
				messageFlg = true;
			}
		}
		
		//・戦車のときは、ターゲット地点まできたら一番下まで進むようにする
		if(isTank){
			// The side is judged by the current x. A left-side tank turns down once x reaches
			// tankTargetPosition from below, a right-side one from above, and Move is then called
			// again every frame.
			if(transform.position.x < 0){
				if(transform.position.x >= tankTargetPosition){
					Move(-transform.up.normalized);
				}
			}else{
				if(transform.position.x <= tankTargetPosition){
					Move(-transform.up.normalized);
				}
			}
		}
		  
		//●背景の移動フェーズが変わったらstop変数をチェック
		if(!bg.isMoving){
			if(isMoving){
				//止まる
				baseUnit.speed = 0;
				
				// When the background stops, speed is zero before Move is called, so the velocity
				// becomes zero but the heading is kept for restarting. Move sets isMoving, so it is
				// cleared after it, and the restart below runs when the background moves again.
				Move( unitDirection );  
				isMoving = false;  
			}
		}else{
			if( enemyData.move == 1 ){ //stopの値が１のものは、stopまで進むと移動を止める
				// (localY + 3) / 6 maps local y -3..3 to 0..1; e.g. local y 0 gives 0.5, so stopY
				// 0.5 halts the enemy at the middle. This runs every frame while the background
				// moves.
				if((transform.localPosition.y + 3) / 6 <= enemyData.stopY){
					//止まる
					baseUnit.speed = 0;
					Move( unitDirection );  
					isMoving = false;
					// In the tutorial, the first time a boss-phase enemy stops it advances the
					// text and shows the tap hint once.
					if(gmanager.isTutorial && enemyData.clearflag > 0 && !tManager.enemyMoveFlag && !tManager.tap.activeInHierarchy){
						tManager.enemyMoveFlag = true;
						tManager.tutorialNext();
						tManager.showTap(transform, 0.2f, 0.2f);
					}
				}
			}else{
				// Restarts only if stopped, so Move is not repeated every frame.
				if(!isMoving){
					//動き出す
					baseUnit.speed = speed;
					isMoving = true;
					Move( unitDirection );
				}
			}
		}
		
	}
	
	// ユニットの移動処理
	public void Move(Vector2 direction) {
		// Velocity is direction times speed without normalizing, so a longer direction vector
		// moves faster.
		rigidbody2D.velocity = direction * baseUnit.speed;
		isMoving = true;
		unitDirection = direction;
	}	
	
	public void setTarget(){
		if(gmanager.isTutorial){
			// In the tutorial, only the clearflag 1 enemy can be marked, and only before text 4
			// while the tap hint is visible and not yet tapped.
			if(gmanager.isTutorial && tManager.tutoTxtNum < 4 && tManager.tap.activeInHierarchy && !tManager.enemyTapFlg && enemyData.clearflag == 1){
				tManager.tapEnemy();
			}else{
				return;
			}
		}
		
		if(baseUnit.isDamaged){ //腐れターゲットマーク対策
			return;
		}
			
		canSetTarget = false;
		Transform targetObj = transform.FindChild("target");
		
		// At most one mark per enemy. It is placed at z -8 and parented so it follows the enemy.
		// removeTarget finds it by the name "target", so the prefab needs that name.
		if(!targetObj){
			GameObject g = (GameObject) Instantiate(target, transform.position, transform.rotation);
			g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, -8 );
			g.name = target.name;
			g.transform.parent = transform;
			isTarget = true;
		}
	}
	 	
	public void removeTarget(){
		// In the tutorial, the clearflag 1 enemy keeps its mark through text 3.
		if(gmanager.isTutorial && tManager.tutoTxtNum <= 3 && enemyData.clearflag == 1){
			return; //槍坂だけはターゲットをはずさない
		}

		canSetTarget = false;
		Transform targetObj = transform.FindChild("target");
		
		if(targetObj){
			Destroy(targetObj.gameObject);
		}
		isTarget = false;
	}
	
	void OnTriggerEnter2D (Collider2D c) {
		if(!hasStart){return;}
		if(baseUnit.isDamaged){return;}
		
		// Only player bullets are handled; any other collider is ignored.
		var layerName = LayerMask.LayerToName(c.gameObject.layer);
		
		if(layerName == "Bullet(Player)"){
			float rand = Random.Range(0.0f, 100.0f);
			Bullet bullet = c.gameObject.GetComponent<Bullet>();
			// bullet.rate is a hit chance in percent; a roll of 0 to 100 at or under it is a hit.
			if(rand <= bullet.rate){
				if(bullet.isPlane){
					SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.damagedByPlaneAudioClip );
				}else{
					SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.hitEnemyAudioClip );
				}
				// Both factors vary by ±25%. E.g. power 30 and def 15 at factor 1 give 30 - 5 =
				// 25; calcDamage raises anything under 1 to 1.
				float damage = bullet.power * Random.Range(0.75f, 1.25f) - baseUnit.def * Random.Range(0.75f, 1.25f) / 3;
				calcDamage(damage);
			}else{
				SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.missOnLandAudioClip );
				
				//爆発させる
				Transform pos = explodePositions.GetChild( Random.Range(0, explodePositions.childCount));
				baseUnit.Smork(pos);
			}

			// The bullet is removed on both hit and miss.
			bullet.deleteBullet();

		}
		
	}

	public void calcDamage(float damage){
		// A dead enemy ignores further damage.
		if(baseUnit.isDamaged){
			return;
		}
		
		//ダメージが0以下にならないように
		if(damage < 1){
			damage = 1;
		}								
		baseUnit.hp -= damage;
		
		//チュートリアル用 基本的にはhpを０以下にさせない
		if(gmanager.isTutorial){
			// In the tutorial, hp is clamped so the enemy survives. Before text 6 it floors at 2/3
			// of max (300 max gives 200), and the first such hit on the clearflag 1 enemy calls
			// tManager.enemyDead. Up to text 12 it floors at a tenth of max.
			if(tManager.enemyDeadFlg >= 1){ //カナオのチュートリアル直後そのまま攻撃を受けた場所から燃やし始め	
				if(tManager.tutoTxtNum < 6){
					if(baseUnit.hp < baseUnit.maxHp * 2/3){
						baseUnit.hp = baseUnit.maxHp * 2/3;
						if(enemyData.clearflag == 1 && tManager.enemyDeadFlg==1){ //１回目に当たったとき
							tManager.enemyDead();
						}
					}
				}else if(tManager.currentTxtNum <= 12 ){ //１１番目のメッセージまでは当たっても絶対に死なない
					if(baseUnit.hp < baseUnit.maxHp / 10){
						baseUnit.hp = baseUnit.maxHp / 10;
					}
				}else{
					// Later in the tutorial, hp below zero also notifies the tutorial, and the
					// death path below runs as normal.
					if(baseUnit.hp < 0){
						tManager.enemyDead(); //死に直す
					}
				}
			}
		}					

		if(baseUnit.hp <= 0){ //死んだとき
			gmanager.deleteMessage(transform);
			baseUnit.Explosion();
			// isDamaged is set before removeTarget, so a removeTarget that returns early in the
			// tutorial still cannot fire again or take damage.
			baseUnit.isDamaged = true;
			baseUnit.isGauge = false;
			removeTarget();
			// Removing the enemy from the list first lets the last-enemy check below see an empty
			// list.
			emitter.enemys.Remove(gameObject);
			emitter.killCount = emitter.killCount + 1;
			
			StartCoroutine(enemyDead()); //死後の処理（ゲージやボディを消す）
			
			int itemAChance = unitData.itema;
			int itemBChance = unitData.itemb;
			float rand = Random.Range(0.0f, 100.0f);
			// One roll picks between the items: 0..itemAChance gives item A,
			// itemAChance..itemAChance+itemBChance gives item B, and above that nothing drops. For
			// example, itemAChance 10 and itemBChance 5 give 10% and 5%.
			if(rand < itemAChance){
				StartCoroutine("showItemA");
			}else if(rand >= itemAChance && rand < (itemAChance + itemBChance)){
				StartCoroutine("showItemB");
			}
			
			// clearflag 1 sets the mid-boss flags on the background and emitter; clearflag 2 ends
			// the stage, as does killing the last enemy outside the tutorial once lastEnemyFlag is
			// set.
			if(enemyData.clearflag == 1){ //0:通常、1：ボスフェーズ、2：VSボスGear
				SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.damagedAudioClip ); //中ボス撃破の場合はボス専用の撃破音
				bg.midBossFlg = true;
				emitter.midBossFlag = false;
				emitter.midBossDamagedFlag = true;
			}else if(enemyData.clearflag == 2){
				StartCoroutine(runBossDamagedAudio());
				gmanager.GameClear();
			}else if( emitter.enemys.Count <= 0 && emitter.lastEnemyFlag && !gmanager.isTutorial){ //最後の敵が倒された場合ステージクリアへ
				StartCoroutine(runBossDamagedAudio());
				gmanager.GameClear();
			}else{
				SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.damagedAudioClip );
			}
			
		}else{ //やられてない時は爆発のエフェクトだけ出す
			//ばくはつ位置
			Transform pos = explodePositions.GetChild( Random.Range(0, explodePositions.childCount));
			// A surviving enemy only shows a small explosion at a random explode point.
			baseUnit.ExplosionSWithPos(pos);
		}
	}
	
	private IEnumerator enemyDead(){
		// Outside the tutorial, the score is added one frame after death through the scene's Score
		// object.
		if(!gmanager.isTutorial){
			yield return null;
			FindObjectOfType<Score>().AddPoint(unitData.getscore);
		}
		
		yield return null;
		GameObject gauge = transform.FindChild("Gauge").gameObject;
		gauge.SetActive(false);
		yield return null;
		GameObject turrent = transform.FindChild("turret").gameObject;
		
		// deleteFlag hides both body and turret. Otherwise damagedSprite either replaces a sprite,
		// or its absence means the body (or turret, with turrentFlg) is hidden.
		if(deleteFlag){
			Transform body = transform.FindChild("body");
			if(body != null){		
				body.gameObject.SetActive(false);
			}
			turrent.SetActive(false);
		}else{
			
			if(damagedSprite == null){
				if(!turrentFlg){
					GameObject body = gameObject.transform.FindChild("body").gameObject;
					body.SetActive(false);
				}else{
					turrent.SetActive(false);
				}
			}else{
				if(!turrentFlg){
					GameObject body = gameObject.transform.FindChild("body").gameObject;
				   	turrent.SetActive(false);
					body.GetComponent<SpriteRenderer>().sprite = damagedSprite;
				}else{
					Transform turretBody = turrent.transform.FindChild("body");
					turretBody.GetComponent<SpriteRenderer>().sprite = damagedSprite;
				}
			}
	
			// Ships and clearflag 2 enemies wait 2.5 s, explode, then call destroyBody after 0.5
			// s; destroyBody returns at once for clearflag 2.
			if(isShip || enemyData.clearflag == 2){ //戦艦とBOSS（合体）の時は数秒動かない
				yield return new WaitForSeconds(2.5f);
			
				destroyWithExplode();
				yield return new WaitForSeconds(0.5f);
				destroyBody();
			}
		}
    }
	
	private IEnumerator runBossDamagedAudio(){
		yield return null;
		// Plays one frame after death, through PlayOneShot instead of runSE.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot( SingletonMonoBehaviour<SoundManager>.Instance.bossDeadAudioClip );
		yield return null;
	}
	
	private IEnumerator showItemA(){
		
		// Picks a random category 0 entry from spTable, then spawns the itemA prefab whose name
		// equals its image. If no name matches, nothing spawns.
		SpData[] sps = GameDataManager.spTable;
		
		ArrayList spList = new ArrayList();
		for(int i = 0; i < sps.Length; i++){
			if(sps[i].category == 0){ //キャノン砲の時
				spList.Add(sps[i]);
			}
		}
		
		yield return null;
		
		SpData sp = (SpData)spList[Random.Range(0, spList.Count)];
		
		//アイテム画像を配列から取り出し、キャラに設定
		for(int i = 0; i < gmanager.itemA.Length; i++){
			if(gmanager.itemA[i].name == sp.image){
				GameObject itemPrefab = gmanager.itemA[i];
				GameObject g = (GameObject)Instantiate(itemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
				// Spawned inactive and parented to the enemy; after 0.1 s it is placed 0.2 above
				// the enemy at z -9 and shown.
				g.SetActive(false);
				yield return null;
				g.name = itemPrefab.name;
				g.transform.parent = transform; //Unitのデータを持たせてしまう
				Item item = (Item)g.GetComponent("Item");
				item.itemData = sp;
				item.gmanager = gmanager;
				yield return new WaitForSeconds(0.1f);
				g.transform.position = new Vector3(transform.position.x, transform.position.y+0.2f ,-9); //撃墜された敵の少し上から出すように
				g.SetActive(true);
				
				//吹き出しで「スペシャルアイテムゲット」のメッセージ
				switch(sp.id){
					case 0: //infinityアイテム
						gmanager.showMessage(g.transform, GameDataManager.fukidashiTable[10].message);
						break;
					case 1: //４連
						gmanager.showMessage(g.transform, GameDataManager.fukidashiTable[8].message);
						break;
					case 2: //自動
						gmanager.showMessage(g.transform, GameDataManager.fukidashiTable[9].message);
						break;
				}
				
				// Only the first matching prefab is used.
				break;
			}
		}
	}
	
	private IEnumerator showItemB(){
		
		// Same as showItemA, but with category 1 entries, the itemB prefabs and ids 3 to 5.
		SpData[] sps = GameDataManager.spTable;
		
		ArrayList spList = new ArrayList();
		for(int i = 0; i < sps.Length; i++){
			if(sps[i].category == 1){ //特殊系の時
				spList.Add(sps[i]);
			}
		}
		
		yield return null;
		
		SpData sp = (SpData)spList[Random.Range(0, spList.Count)];
		
		//アイテム画像を配列から取り出し、キャラに設定
		for(int i = 0; i < gmanager.itemB.Length; i++){ 
			if(gmanager.itemB[i].name == sp.image){
				GameObject itemPrefab = gmanager.itemB[i];
				GameObject g = (GameObject)Instantiate(itemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
				g.SetActive(false);
				yield return new WaitForEndOfFrame();
				g.name = itemPrefab.name;
				g.transform.parent = transform; //Unitのデータを持たせてしまう
				Item item = (Item)g.GetComponent("Item");
				item.itemData = sp;
				item.gmanager = gmanager;
				
				yield return new WaitForSeconds(0.1f);
				g.transform.position = new Vector3(transform.position.x, transform.position.y+0.2f ,-9); //撃墜された敵の少し上から出すように
				g.SetActive(true);
				
				//吹き出しで「スペシャルアイテムゲット」のメッセージ
				switch(sp.id){
					case 3:
						gmanager.showMessage(g.transform, GameDataManager.fukidashiTable[13].message);
						break;
					case 4:
						gmanager.showMessage(g.transform, GameDataManager.fukidashiTable[11].message);
						break;
					case 5:
						gmanager.showMessage(g.transform, GameDataManager.fukidashiTable[12].message);
						break;
				}
				
				break;
			}
		}
	}
	
	private void destroyWithExplode(){
		// The ship sound plus a full explosion, played just before destroyBody.
		SingletonMonoBehaviour<SoundManager>.Instance.runSE( SingletonMonoBehaviour<SoundManager>.Instance.shipDamagedAudioClip );
		baseUnit.Explosion();
	}
	
	private void destroyBody(){
		//カナオのチュートリアル用ＧＥＡＲ
		if(enemyData.clearflag == 2){
			return;
		}
		
		GameObject body;
		if(!turrentFlg){
			body = gameObject.transform.FindChild("body").gameObject;
		}else{
			body = transform.FindChild("turret").FindChild("body").gameObject;
		}

		body.SetActive(false);
		// Restores the saved speed. isMoving is set even in the tutorial, where Move is skipped
		// and velocity stays as it was.
		baseUnit.speed = speed;
		isMoving = true;
		if(!gmanager.isTutorial){
			Move( unitDirection ); 
		}
	}
	
	private void destroyEnemy(){
		
		if(gameObject != null){
			// Destroying the object also removes children such as a dropped item or the target
			// mark.
			Destroy(gameObject);
		}
		
	}

}
