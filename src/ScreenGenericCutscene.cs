/*
 * Plays the serialized cutscene when enabled and, once it stops playing, sends NextScreenEvent to
 * the MAIN machine. Disabling stops Run and the cutscene, clears the camera cross-fade and calls
 * the fader.
 */
using GUINodes;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class ScreenGenericCutscene : ScreenInterstellar
{
	[SerializeField]
	private GenericCutscene cutscene;

	private CutsceneCameraLayer camLayer;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnEnable()
	{
		camLayer = Hierarchy.GetComponentWithTag<CutsceneCameraLayer>("CameraSystem");
		StartCoroutine("Run");
	}

	private void OnDisable()
	{
		StopCoroutine("Run");
		cutscene.Stop();
		camLayer.CrossFade(null, 0f);
		NGUIFader.FadeAlpha(1f, 0f, collapse: true);
		NGUIFader.FadeAlpha(0f, 0.1f, collapse: true);
	}

	private IEnumerator Run()
	{
		// Waits one frame after OnEnable before playing.
		yield return null;
		cutscene.Play(camFadeFirst: true);
		while (cutscene.IsPlaying)
		{
			yield return null;
		}
		SendUIEvent(GUINodesMachineType.MAIN, new NextScreenEvent());
	}
}
