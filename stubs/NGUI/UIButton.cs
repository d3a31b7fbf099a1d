// Stand-in for NGUI: UIButtonColor (state colours on its target widget) and UIButton (onClick, state sprites).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour {
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = Color.white;
	public Color pressed = new Color(0.5f, 0.5f, 0.5f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f);
	GameObject target;
	Color normal = Color.white;
	bool colorSet;
	bool off;
	protected State state = State.Normal;

	public GameObject tweenTarget {
		get { if (target == null) target = gameObject; return target; }
		set { target = value; }
	}

	public Color defaultColor {
		get { InitColor(); return normal; }
		set { normal = value; colorSet = true; }
	}

	public bool isEnabled {
		get { return enabled && !off; }
		set { off = !value; SetState(value ? State.Normal : State.Disabled, true); }
	}

	void InitColor() {
		if (colorSet) return;
		UIWidget w = NGUIFind.On<UIWidget>(tweenTarget);
		if (w != null) normal = w.color;
		colorSet = true;
	}

	public virtual void SetState(State s, bool instant) {
		InitColor();
		state = s;
		UpdateColor(instant);
	}

	public void UpdateColor(bool instant) {
		UIWidget w = NGUIFind.On<UIWidget>(tweenTarget);
		if (w == null) return;
		switch (state) {
			case State.Hover: w.color = hover; break;
			case State.Pressed: w.color = pressed; break;
			case State.Disabled: w.color = disabledColor; break;
			default: w.color = defaultColor; break;
		}
	}

	protected virtual void OnPress(bool isPressed) {
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}

public class UIButton : UIButtonColor {
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string normalName, pressedName, disabledName;

	public string normalSprite { get { return normalName; } set { normalName = value; if (state == State.Normal) ShowSprite(value); } }
	public string pressedSprite { get { return pressedName; } set { pressedName = value; if (state == State.Pressed) ShowSprite(value); } }
	public string disabledSprite { get { return disabledName; } set { disabledName = value; if (state == State.Disabled) ShowSprite(value); } }

	void ShowSprite(string s) {
		UISprite sp = NGUIFind.On<UISprite>(tweenTarget);
		if (sp != null && !string.IsNullOrEmpty(s)) sp.spriteName = s;
	}

	public override void SetState(State s, bool instant) {
		base.SetState(s, instant);
		string name = s == State.Pressed ? pressedName : s == State.Disabled ? disabledName : null;
		ShowSprite(string.IsNullOrEmpty(name) ? normalName : name);
	}

	protected void OnClick() {
		if (!isEnabled) return;
		UIButton prev = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = prev;
	}
}
