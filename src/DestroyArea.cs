/*
 * When an Enemy-tagged object leaves this trigger, it is removed from its emitter's enemy list and
 * deactivated.
 */
using UnityEngine;

public class DestroyArea : MonoBehaviour {

	void OnTriggerExit2D (Collider2D c){
		if(c.gameObject.tag == "Enemy"){
			EnemyUnit enemyUnit = c.gameObject.GetComponent<EnemyUnit>();
			enemyUnit.emitter.enemys.Remove(c.gameObject);
			c.gameObject.SetActive(false);
		}
	}
}
