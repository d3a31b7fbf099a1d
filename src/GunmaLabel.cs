/*
 * Cycles the sprite through txt_gunma01 to txt_gunma05 in the last 0.2 s of each 5.2-second
 * period, then sets txt_gunma00 and restarts the count.
 */
using UnityEngine;

public class GunmaLabel : MonoBehaviour
{
	private float animationCount;
	
	private void Start ()
	{
		
	}
	
	private void Update ()
	{
		this.animationCount += Time.deltaTime;
		// Thresholds are tested from the highest down, so each frame lasts 0.04 s; at a count of
		// 5.10 the fourth test matches and txt_gunma03 shows.
		if (this.animationCount > 5.2f) {
			this.animationCount = 0f;
			base.GetComponent<UISprite> ().spriteName = "txt_gunma00";
		} else if (this.animationCount > 5.16f) {
			base.GetComponent<UISprite> ().spriteName = "txt_gunma05";
		} else if (this.animationCount > 5.12f) {
			base.GetComponent<UISprite> ().spriteName = "txt_gunma04";
		} else if (this.animationCount > 5.08f) {
			base.GetComponent<UISprite> ().spriteName = "txt_gunma03";
		} else if (this.animationCount > 5.04f) {
			base.GetComponent<UISprite> ().spriteName = "txt_gunma02";
		} else if (this.animationCount > 5f) {
			base.GetComponent<UISprite> ().spriteName = "txt_gunma01";
		}
	}
}
