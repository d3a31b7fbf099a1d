using UnityEngine;

public class AnimationOnNGUIManager : MonoBehaviour {

	UI2DSprite sprite2D;
	SpriteRenderer spriteRenderer;
	// Use this for initialization
	void Start () {
		sprite2D = GetComponent<UI2DSprite>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the SpriteRenderer's current frame into NGUI every frame. Both components must be
		// on this object, or this line throws.
		sprite2D.nextSprite = spriteRenderer.sprite;
	}

	/*
	 * アニメーションが終了したら、自身を削除する
	 */
	void OnAnimationFinish(){
		Destroy (gameObject);
	}
}
