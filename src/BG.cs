/*
 * Scrolls this object's shared material texture diagonally, wrapping the offset; at speed 0.25 one
 * cycle takes four seconds.
 */
using UnityEngine;

public class BG : MonoBehaviour
{
	float currentOffset = 0;
	float speed = 0.25f;

	void Update ()
	{
		currentOffset += Time.deltaTime * speed;
		if(currentOffset > 1)
			currentOffset -= 1;

		var offset = new Vector2 (currentOffset, currentOffset);
		// Editing sharedMaterial changes every renderer that uses this material.
		this.renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
	}
}
