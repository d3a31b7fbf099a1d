/*
 * Places the left and right arrow tweens from the size of the UIWidget two levels up, so each
 * arrow moves inward from its own edge and both share one height.
 */
using UnityEngine;

public class Arrows : MonoBehaviour
{

	public Arrows ()
	{
	}

	private void Start ()
	{
		// With a width of 1080, left tweens x from -390 to -290 and right from 390 to 290; all
		// four endpoints sit 675 above the bottom edge.
		float bgWidth = base.transform.parent.parent.GetComponent<UIWidget> ().localSize.x;
		float bgHeight = base.transform.parent.parent.GetComponent<UIWidget> ().localSize.y;
		(base.transform.FindChild ("left").GetComponent<TweenPosition> ()).from.x = -bgWidth / 2f + 150f;
		(base.transform.FindChild ("left").GetComponent<TweenPosition> ()).to.x = -bgWidth / 2f + 250f;
		(base.transform.FindChild ("right").GetComponent<TweenPosition> ()).from.x = bgWidth / 2f - 150f;
		(base.transform.FindChild ("right").GetComponent<TweenPosition> ()).to.x = bgWidth / 2f - 250f;
		(base.transform.FindChild ("left").GetComponent<TweenPosition> ()).from.y = (base.transform.FindChild ("left").GetComponent<TweenPosition> ()).to.y = (base.transform.FindChild ("right").GetComponent<TweenPosition> ()).from.y = (base.transform.FindChild ("right").GetComponent<TweenPosition> ()).to.y = -bgHeight / 2f + 675f;
	}

	private void Update ()
	{
	}
}
