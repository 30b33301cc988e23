// Stand-in for NGUI's UIPanel, UIAnchor and UIStretch: they keep their layout values and lay nothing out.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset;
}

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Horizontal, Vertical, Both }

	public Style style;
	public Vector2 relativeSize = Vector2.one;
}
