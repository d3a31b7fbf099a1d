/*
 * Provides the shared behavior for a combat unit: stats, an HP gauge, spawning of visual effects,
 * and firing. Awake expects a child "Gauge" containing "hp_gauge_player", plus a scene object
 * named "tmp". Each effect method returns silently if its prefab is unset. Otherwise it starts a
 * coroutine that waits one frame, instantiates the prefab one unit lower in z, and parents it
 * under "tmp" rather than the unit, so the effect does not follow or vanish with the unit. Shot
 * creates a bullet, registers it in the GameSceneManager's bullet table, and passes it the unit's
 * power and rate.
 */
using UnityEngine;
using System.Collections;

public class BaseUnit : MonoBehaviour
{
	public string unitName = "BattleShipX";
	
	public float speed;
	public float shotDelay;
	
	public GameObject bullet;
	public GameObject explosion;
	public GameObject explosionS;
	public GameObject explosionSS;
	public GameObject waterExplode;
	public GameObject smork;
	public GameObject atkUpEffect;
	public GameObject difUpEffect;
	public GameObject healEffect;
	
	private Animator animator;
	
	private Transform gauge;
	public bool isGauge;
	public bool isDamaged;
	
	public float maxHp;
	public float hp;
	public float atk;
	public float spe;
	public float def;
	public float rate;
	public float atkUp;
	
	private bool gaugeColorChanged = false;
	private Transform gaugeBar;
	private SpriteRenderer gaugeBarSprite;
	
	public GameSceneManager gManager;
	
	private Transform tmp;
	
	/// <summary>
	/// gauge and tmp must exist at this point; otherwise these lookups leave null references that
	/// later lines dereference.
	/// </summary>
	void Awake()
	{
		animator = GetComponent<Animator>();
		gauge = transform.FindChild("Gauge");
		gaugeBar = gauge.FindChild("hp_gauge_player");
		
		gaugeBarSprite = gaugeBar.GetComponent<SpriteRenderer>();
		
		tmp = GameObject.Find("tmp").transform;
	}

	void Start()
	{
		gaugeBarSprite.color = new Color(0f, 1f, 0f, 1f);
		StartCoroutine(updateGauge());
	}
	
	void Update()
	{

	}
	
	/// <summary>
	/// Polls every 0.1 seconds instead of every frame. The bar's x scale is hp/maxHp: hp 30 with
	/// maxHp 90 gives 0.333, which is at the one-third threshold, so the bar turns red. A maxHp of
	/// 0 skips the update to avoid division by zero.
	/// </summary>
	IEnumerator updateGauge()
	{
		while (true)
		{
			if (isGauge)
			{
				if (maxHp > 0f)
				{
					float level = hp / maxHp;
					Vector3 scale = new Vector3(level, gaugeBar.localScale.y, gaugeBar.localScale.z);
					gaugeBar.localScale = scale;
					
					// While isDamaged is true, the bar stays green even at low HP.
					// gaugeColorChanged ensures the color is set only when the state actually
					// flips.
					if (hp <= maxHp / 3f && !isDamaged)
					{
						if (!gaugeColorChanged)
						{
							gaugeColorChanged = true;
							gaugeBarSprite.color = new Color(1f, 0f, 0f, 1f);
						}
					}
					else
					{
						if (gaugeColorChanged)
						{
							gaugeColorChanged = false;
							gaugeBarSprite.color = new Color(0f, 1f, 0f, 1f);
						}
					}
				}
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}


	public void Explosion()
	{
		if (explosion == null)
		{
			return;
		}
		
		// The coroutine is started by its string name, and the effect appears on the following
		// frame.
		StartCoroutine("_Explosion");
	}
	
	IEnumerator _Explosion()
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(explosion, transform.position, transform.rotation);
			effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, effect.transform.position.z-1);
		effect.transform.parent = tmp;

		yield return null;
	}
	
	public void ExplosionS()
	{
		if (explosionS == null)
		{
			return;
		}
		
		StartCoroutine("_ExplosionS");
	}
	
	IEnumerator _ExplosionS()
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(explosionS, transform.position, transform.rotation);
		effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, effect.transform.position.z-1);
		effect.transform.parent = tmp;
		
		yield return null;
	}
	
	/// <summary>
	/// Behaves like ExplosionS, but spawns at the given transform instead of this unit's own
	/// position.
	/// </summary>
	public void ExplosionSWithPos(Transform origin)
	{
		if (explosionS == null)
		{
			return;
		}
		
		StartCoroutine("_ExplosionSWithPos", origin);
	}
	
	IEnumerator _ExplosionSWithPos(Transform origin)
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(explosionS, origin.position, origin.rotation);
		effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, effect.transform.position.z-1);
		effect.transform.parent = tmp;
		
		yield return null;
	}
	
	public void ExplosionSS(Transform origin)
	{
		if (explosionSS == null)
		{
			return;
		}
		
		StartCoroutine("_ExplosionSS", origin);
	}
	
	IEnumerator _ExplosionSS(Transform origin)
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(explosionSS, origin.position, origin.rotation);
		// Takes z from the origin minus 1, which equals the spawned object's z because it was
		// created at origin.position.
		effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, (origin.position.z-1));
		effect.transform.parent = tmp;
		
		yield return null;
	}
	
	public void WaterExplode(Transform origin)
	{
		if (waterExplode == null)
		{
			return;
		}
		
		StartCoroutine("_WaterExplode", origin);
	}
	
	IEnumerator _WaterExplode(Transform origin)
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(waterExplode, origin.position, origin.rotation);
		effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, (origin.position.z-1));
		effect.transform.parent = tmp;
		
		yield return null;
	}
	
	public void Smork(Transform origin)
	{
		if (smork == null)
		{
			return;
		}
		
		StartCoroutine("_Smork", origin);
	}
	
	IEnumerator _Smork(Transform origin)
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(smork, origin.position, origin.rotation);
		effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, (origin.position.z-1));
		effect.transform.parent = tmp;
		
		yield return null;
	}
	public void AtkUp(Transform origin)
	{
		if (atkUpEffect == null)
		{
			return;
		}
		
		StartCoroutine("_AtkUp", origin);
	}
	
	IEnumerator _AtkUp(Transform origin)
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(atkUpEffect, origin.position, origin.rotation);
		effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, (origin.position.z-1));
		effect.transform.parent = tmp;
		
		yield return null;
	}
	public void DifUp(Transform origin)
	{
		if (difUpEffect == null)
		{
			return;
		}
		
		StartCoroutine("_DifUp", origin);
	}
	
	IEnumerator _DifUp(Transform origin)
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(difUpEffect, origin.position, origin.rotation);
		effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, (origin.position.z-1));
		effect.transform.parent = tmp;
		
		yield return null;
	}
	public void HealUp(Transform origin)
	{
		if (healEffect == null)
		{
			return;
		}
		
		StartCoroutine("_HealUp", origin);
	}
	
	IEnumerator _HealUp(Transform origin)
	{
		yield return null;
		
		GameObject effect = (GameObject)Instantiate(healEffect, origin.position, origin.rotation);
		effect.transform.position =  new Vector3(effect.transform.position.x, effect.transform.position.y, (origin.position.z-1));
		effect.transform.parent = tmp;
		
		yield return null;
	}

	

	/// <summary>
	/// No shot is fired while isDamaged is true.
	/// </summary>
	public void Shot(Transform origin)
	{
		if (isDamaged)
		{
			return;
		}

		StartCoroutine("_Shot", origin);
	}
	
	IEnumerator _Shot(Transform origin)
	{
		yield return null;

		GameObject bulletObj = (GameObject)Instantiate(bullet, origin.position, origin.transform.rotation);
		// Shifts the bullet 0.1 toward lower z relative to the muzzle.
		bulletObj.transform.position -= new Vector3(0,0,0.1f);
		Bullet bulletCmp = (Bullet)bulletObj.GetComponent("Bullet");
		// Registered under its instance ID; Bullet.delete removes it using the same key.
		gManager.bullets.Add (bulletObj.GetInstanceID(), bulletCmp);
		
		// Bullet power is base attack plus the attack bonus, for example 10 plus 2 gives 12.
		bulletCmp.power = atk + atkUp;
		bulletCmp.rate = rate;
		bulletCmp.gManager = gManager;
		
		for(int i=0; i<gManager.bulletPrefabs.Length; i++){
			// The smoke prefab is matched by the bullet prefab's name plus "_smoke".
			if(gManager.bulletPrefabs[i].name == bullet.name+"_smoke"){

				// If several prefabs match, the last one in the array wins. If none match,
				// smokePrefab is left unchanged.
				bulletCmp.smokePrefab = gManager.bulletPrefabs[i];
			}
		}
		
		// Beams are parented to the muzzle so they follow it. Other bullets go under the "bullets"
		// object, are scaled to 0.293, and trigger a muzzle flash through ExplosionSS.
		if(bulletCmp.isBeam){
			bulletObj.transform.parent = origin.transform;
			
		} else {
			
			bulletObj.transform.parent = GameObject.Find("bullets").transform;
			
			bulletObj.transform.localScale = new Vector3(0.293f, 0.293f, 1f);
			ExplosionSS(origin);
		}

		yield return null;
	}
	

	public Animator GetAnimator()
	{
		return animator;
	}

}
