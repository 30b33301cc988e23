using System.Collections;
using UnityEngine;

/// <summary>
/// Full-screen colour overlay of the interface, a widget created on first use and kept across scene
/// loads, faded to a new colour over a time. A fade waits for the fades before it unless it collapses
/// them: then they stop and it starts from the colour shown now.
/// </summary>
public class NGUIFader : MonoBehaviour
{
	private static NGUIFader instance;

	private UITexture overlay;
	private Coroutine last;
	private int pending;

	private static NGUIFader Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject gameObject = new GameObject("NGUIFader");
				DontDestroyOnLoad(gameObject);
				instance = gameObject.AddComponent<NGUIFader>();
				instance.overlay = gameObject.AddComponent<UITexture>();
				instance.overlay.color = Color.clear;
			}
			return instance;
		}
	}

	/// <summary>
	/// The returned coroutine ends with the fade; realTime keeps it running while the game is paused.
	/// </summary>
	public static Coroutine FadeColor(Color color, float duration, bool collapse = false, bool realTime = false)
	{
		return Instance.Begin(color, false, duration, collapse, realTime);
	}

	/// <summary>
	/// Fades only the alpha and keeps the colour the overlay has when the fade starts.
	/// </summary>
	public static Coroutine FadeAlpha(float alpha, float duration, bool collapse = false, bool realTime = false)
	{
		return Instance.Begin(new Color(0f, 0f, 0f, alpha), true, duration, collapse, realTime);
	}

	private Coroutine Begin(Color color, bool alphaOnly, float duration, bool collapse, bool realTime)
	{
		if (collapse)
		{
			StopAllCoroutines();
			pending = 0;
		}
		Coroutine previous = pending > 0 ? last : null;
		pending++;
		last = StartCoroutine(Fade(previous, color, alphaOnly, duration, realTime));
		return last;
	}

	private IEnumerator Fade(Coroutine previous, Color to, bool alphaOnly, float duration, bool realTime)
	{
		if (previous != null)
			yield return previous;

		if (alphaOnly)
			to = new Color(overlay.color.r, overlay.color.g, overlay.color.b, to.a);
		Color from = overlay.color;
		Timer timer = new Timer(duration, realTime);
		while (timer)
		{
			overlay.color = Color.Lerp(from, to, timer.progress);
			yield return null;
		}
		overlay.color = to;
		pending--;
	}
}
