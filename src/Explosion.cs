// -------------------------------------
// シーン上の爆発エフェクトにアタッチ。
// アニメーションクリップにイベントを登録し、
// それを待ち受けてオブジェクトを非アクティブにする
// -------------------------------------

using UnityEngine;

public class Explosion : MonoBehaviour {

	public Explosion () {
	}
	
	// アニメーションの終了を待ち受け、自身を非アクティブにする
	void OnAnimationFinish () {
		// Runs from an animation event; it deactivates the effect instead of destroying it.
		gameObject.SetActive(false);
	}
	
}
