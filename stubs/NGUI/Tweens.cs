// Stand-in for NGUI: UITweener and its TweenAlpha, TweenPosition and TweenScale, advanced by time in Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public static UITweener current;
	public float duration = 1f;
	public float delay;
	public int tweenGroup;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	int dir = 1;
	bool started;
	float waited;

	protected void Update() {
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started) { started = true; waited = 0f; }
		if (waited < delay) {
			waited += dt;
			if (waited < delay) return;
			dt = waited - delay;
		}
		factor = duration > 0f ? Clamp(factor + dir * dt / duration) : (dir > 0 ? 1f : 0f);
		bool done = dir > 0 ? factor >= 1f : factor <= 0f;
		Sample(factor, done);
		if (!done) return;
		enabled = false;
		UITweener prev = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = prev;
	}

	public void Sample(float f, bool isFinished) {
		OnUpdate(Clamp(f), isFinished);
	}

	static float Clamp(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }

	protected abstract void OnUpdate(float f, bool isFinished);

	public void Play(bool forward) {
		dir = forward ? 1 : -1;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning() {
		started = false;
		factor = dir < 0 ? 1f : 0f;
		Sample(factor, false);
	}

	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	float stored = 1f;

	public float value {
		get {
			UIWidget w = NGUIFind.On<UIWidget>(gameObject);
			if (w != null) return w.alpha;
			UIPanel p = NGUIFind.On<UIPanel>(gameObject);
			return p != null ? p.alpha : stored;
		}
		set {
			UIWidget w = NGUIFind.On<UIWidget>(gameObject);
			UIPanel p = NGUIFind.On<UIPanel>(gameObject);
			if (w != null) w.alpha = value;
			else if (p != null) p.alpha = value;
			else stored = value;
		}
	}

	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	// Left unset, both ends are where the object stands, so a bare tween does not move it.
	protected void Awake() {
		if (from == Vector3.zero && to == Vector3.zero) from = to = transform.localPosition;
	}

	public Vector3 value {
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float f, bool isFinished) { value = from + (to - from) * f; }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value {
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float f, bool isFinished) { value = from + (to - from) * f; }
}
