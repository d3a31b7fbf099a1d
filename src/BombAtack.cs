/*
 * Plays the bomb sound effect on spawn, and deals bomb damage to each Enemy-tagged collider
 * entering its trigger. The damage comes from the swBombTable entry matching the stocked bomb id.
 */
using UnityEngine;

public class BombAtack : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		GameSceneManager gManager = FindObjectOfType<GameSceneManager>();
		gManager.runBombSE();
	}
	
	void OnTriggerEnter2D(Collider2D c){
		
		if(c.gameObject.tag == "Enemy"){
			EnemyUnit target = c.gameObject.GetComponent<EnemyUnit>();
						 
			int bomb_id = GameDataManager.saveData.stockSecretWeaponBomb;
			SwBombData[] swBombArr = GameDataManager.swBombTable;
			float atk=0f;
			
			// If no entry matches the stocked id, atk stays 0 and the hit deals zero damage. If
			// several entries match, the last one wins.
			for(int i=0; i<swBombArr.Length; i++ ){
				if(swBombArr[i].id == bomb_id){
					atk = swBombArr[i].atk;
				}
			}
			
			target.calcDamage( atk );
		}
	}
}
