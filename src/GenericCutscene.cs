using System.Collections;
using UnityEngine;

/// <summary>
/// A cutscene: the cutscene camera layer shows its camera behaviour, and it plays for its duration.
/// With camFadeFirst the camera cross-fades to the cutscene's view before the cutscene starts;
/// otherwise it cuts there. The camera stays there until the cutscene layer is given up.
/// </summary>
public class GenericCutscene : MonoBehaviour {

	[SerializeField]
	private CameraBehaviour cameraBehaviour;
	[SerializeField]
	private float camFadeTime = 1f;
	[SerializeField]
	private float duration = 5f;

	public bool IsPlaying { get; private set; }

	public void Play(bool camFadeFirst) {
		StopCoroutine("Run");
		IsPlaying = true;
		StartCoroutine("Run", camFadeFirst);
	}

	public void Stop() {
		StopCoroutine("Run");
		IsPlaying = false;
	}

	private IEnumerator Run(bool camFadeFirst) {
		float fadeTime = camFadeFirst ? camFadeTime : 0f;
		Hierarchy.GetComponentWithTag<CutsceneCameraLayer>("CameraSystem").CrossFade(cameraBehaviour, fadeTime);
		// Real time: the cutscene plays on while the game's time stands still.
		Timer timer = new Timer(fadeTime + duration, true);
		while (timer) {
			yield return null;
		}
		IsPlaying = false;
	}
}
