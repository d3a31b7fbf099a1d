/*
 * Forwards a transform to the sibling UICenterOnChild component so the scroll view centers on that
 * child.
 */
using UnityEngine;

public class ScrollToUIWrapContent : MonoBehaviour {
	private UIWrapContent wc;
	
	public ScrollToUIWrapContent() {}
	
	public void Awake() {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	public void toCenter(Transform t){
		UICenterOnChild center=GetComponent<UICenterOnChild>();
		center.CenterOn(t);
	}
}
