// Stand-in for NGUI: widgets (UIWidget, UILabel, UISprite, UITexture, UI2DSprite) that keep what code sets.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha {
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget {
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget {
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;

	public Sprite nextSprite {
		get { return sprite2D; }
		set { sprite2D = value; }
	}
}

static class NGUIFind {
	// Looks among the components the object already has, so a placeholder object grows nothing.
	public static T On<T>(GameObject go) where T : Component {
		if (go == null) return null;
		foreach (Component c in go.GetComponents<Component>()) {
			T t = c as T;
			if (t != null) return t;
		}
		return null;
	}
}
