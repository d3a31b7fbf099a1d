/*
 * Removes its whole GameObject from the scene when OnAnimationFinish is called.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {

	/*
	 * アニメーションが終了したら、自身を削除する
	 */
	void OnAnimationFinish(){
		Destroy (gameObject);
	}
}
