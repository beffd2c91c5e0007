// Stand-in for the NGUI widgets and NGUITools that the scripts use: plain values, nothing drawn.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	// The nearest UIRect on the parent objects.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
				if (t.GetComponent<UIRect>() != null) return t.GetComponent<UIRect>();
			return null;
		}
	}
}

public class UIWidget : UIRect
{
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	float fill = 1;

	// Clamped to 0..1, as NGUI does.
	public float fillAmount
	{
		get { return fill; }
		set { fill = value < 0 ? 0 : value > 1 ? 1 : value; }
	}
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
