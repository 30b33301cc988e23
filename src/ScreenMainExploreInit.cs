/*
 * Shows the loading overlay one frame after enable and, on disable, stops that pending coroutine
 * and hides the overlay.
 */
using GUINodes;
using System.Collections;

public class ScreenMainExploreInit : ScreenInterstellar
{
	protected override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine("ShowLoadingOverlay");
	}

	protected void OnDisable()
	{
		StopCoroutine("ShowLoadingOverlay");
		HideOverlay();
	}

	private IEnumerator ShowLoadingOverlay()
	{
		yield return null;
		ShowOverlay();
	}
}
