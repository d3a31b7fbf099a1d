/*
 * Cycles the attached UISprite through flag_01 to flag_03, advancing one frame after more than 0.2
 * seconds accumulate.
 */
using UnityEngine;

/// <summary>
/// Untakenフラグのアニメーション
/// </summary>
public class FlagAnimation : MonoBehaviour
{
	private float count = 0f;
	private int imgNum = 1;

	void Update ()
	{
		count += Time.deltaTime;
		
		if (count > 0.2f) {
			count = 0;
			
			imgNum = imgNum + 1;
			if (imgNum > 3)
				imgNum = 1;
			
			GetComponent<UISprite>().spriteName = "flag_0" + imgNum;
		}

	}
}
