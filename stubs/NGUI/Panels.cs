// Stand-in for NGUI: UIPanel, UIScrollView, UICenterOnChild and UIWrapContent (scroll offsets kept as plain values).
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset;
	public float alpha = 1f;
}

public class UIScrollView : MonoBehaviour {
	// Moves the view back so its panel's clip offset is zero again.
	public void ResetPosition() {
		UIPanel p = NGUIFind.On<UIPanel>(gameObject);
		if (p == null) return;
		transform.localPosition += new Vector3(p.clipOffset.x, p.clipOffset.y, 0f);
		p.clipOffset = Vector2.zero;
	}
}

public class UICenterOnChild : MonoBehaviour {
	public GameObject centeredObject { get; private set; }

	// Moves the parent scroll view so the target sits at its panel's centre.
	public void CenterOn(Transform target) {
		Transform view = transform.parent;
		if (target == null || view == null) return;
		centeredObject = target.gameObject;
		UIPanel p = NGUIFind.On<UIPanel>(view.gameObject);
		Vector3 local = view.InverseTransformPoint(target.position);
		Vector2 centre = p != null ? p.clipOffset : Vector2.zero;
		Vector3 d = new Vector3(local.x - centre.x, local.y - centre.y, 0f);
		view.localPosition -= d;
		if (p != null) p.clipOffset += new Vector2(d.x, d.y);
	}
}

public class UIWrapContent : MonoBehaviour {
}
