// Stand-in for NGUI's UITweener and TweenColor: a tween moves its target from the start to the end value over its duration, frame by frame.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;

	void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
		OnUpdate(mFactor);
		if (mFactor >= 1f) enabled = false;
	}

	protected abstract void OnUpdate(float factor);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// The colour of the widget on this object, else of its renderer's material, else of its light.
	/// </summary>
	public Color color
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			Renderer ren = GetComponent<Renderer>();
			Light lt = GetComponent<Light>();
			return widget != null ? widget.color : ren != null ? ren.material.color : lt != null ? lt.color : to;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			Renderer ren = GetComponent<Renderer>();
			Light lt = GetComponent<Light>();
			if (widget != null) widget.color = value;
			else if (ren != null) ren.material.color = value;
			else if (lt != null) lt.color = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.color = color;
			comp.enabled = false;
		}
		return comp;
	}
}
