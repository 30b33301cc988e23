/*
 * Fades a black texture, stretched in both axes over this object, toward a requested alpha over
 * fadeTime seconds. DimScreen creates the texture on first use, stores the target and restarts the
 * named coroutine, so a new request replaces any running fade and starts from the texture's
 * current alpha.
 */
using UnityEngine;
using System.Collections;

public class ScreenDimmer : MonoBehaviour
{
	UITexture texture;
	float target;

	[SerializeField] float fadeTime = 0.5f;

	public void DimScreen (float targetValue)
	{
		if (texture == null)
		{
			CreateFadeTexture();
		}
		target = targetValue;
		StopCoroutine("DimScreenAnim");
		StartCoroutine("DimScreenAnim");
	}

	IEnumerator DimScreenAnim ()
	{
		float fromAlpha = texture.alpha;
		var t = new Timer (fadeTime, true);
		while(t)
		{
			SetTextureAlpha (Easing.EaseOutQuad(fromAlpha, target, t.progress));
			yield return null;
		}
		SetTextureAlpha (target);
	}


	void SetTextureAlpha (float alpha)
	{
		texture.alpha = alpha;
		// The texture object is turned off at zero alpha, so a fully undimmed screen leaves
		// nothing active.
		texture.gameObject.SetActive (texture.alpha > 0f);
	}

	void CreateFadeTexture ()
	{
		int oldLayer = gameObject.layer;
		GameObject newTextureObject = new GameObject ("Texture");
		newTextureObject.layer = oldLayer;
		newTextureObject.transform.parent = transform;
		newTextureObject.transform.Reset ();
		texture = newTextureObject.AddComponent<UITexture>();
		texture.color = Color.black;
		SetTextureAlpha (0);

		UIStretch stretch = newTextureObject.AddComponent<UIStretch>();
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = Vector2.one;
	}
}
