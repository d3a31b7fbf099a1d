/*
 * Scrolls the water material's texture offset every frame, forward while the Backgrounds component
 * reports it is moving and backward otherwise, keeping the offset within one texture repeat.
 */
using UnityEngine;

public class Background_water : MonoBehaviour {

	private float currentY;
	public float speed = 0.05f;

	private float tileY = 4f;

	private Backgrounds bg;

	// Use this for initialization
	void Start () {
		bg = 	(Backgrounds)GameObject.Find("BackGrounds").GetComponent("Backgrounds");
		tileY = renderer.sharedMaterial.mainTextureScale.y;
	}
	
	// Update is called once per frame
	void Update () {

		if (bg.isMoving ) {
			// The step is scaled by the material's vertical tiling. For example, speed 0.05 and
			// tileY 4 give 0.2 offset units per second, and wrapping by 1.0 leaves the repeated
			// texture looking unchanged.
			currentY = currentY+ Time.deltaTime * speed * tileY;
			if(currentY > 1.0f){
				currentY -= 1.0f;
			}
		} else {
			currentY = currentY - Time.deltaTime * speed * tileY;
			if(currentY< -1.0f){
				currentY += 1.0f;
			}
		}

		Vector2 offset = new Vector2(0, currentY);
		renderer.sharedMaterial.SetTextureOffset("_MainTex",offset);
	}

}
