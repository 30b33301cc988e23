using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The galaxy map's camera. It takes the game's camera layer while the map is shown and hands it
/// back to the behaviour it took it from. Before the map hands over to another screen it moves in on
/// an icon, or zooms in, and then calls back.
/// </summary>
public class GalaxyMapCameraDirector : PanZoomCameraBehaviour {

	[SerializeField]
	private float crossFadeTime = 1f;

	private CameraBehaviour previousBehaviour;

	protected new void OnEnable() {
		base.OnEnable();
		previousBehaviour = Hub.Camera.GameLayer.currentBehaviour;
		Hub.Camera.GameLayer.CrossFade(this, crossFadeTime);
	}

	protected void OnDisable() {
		if (Hub.Camera.GameLayer != null && Hub.Camera.GameLayer.currentBehaviour == this) {
			Hub.Camera.GameLayer.CrossFade(previousBehaviour, crossFadeTime);
		}
	}

	/// <summary>
	/// Pans so the icon comes where the map's centre was and zooms fully in, then calls onDone. Without
	/// an icon it only zooms in. Ignored while an earlier transition is still running.
	/// </summary>
	public void TransitionToIcon(GalaxyMapIconBase icon, Action onDone) {
		if (blockPan) return;
		if (icon != null) {
			Vector3 offset = trans.InverseTransformPoint(icon.Locator.position);
			offset.y = 0f;
			PanAnimated(offset, isBlocking: true);
		}
		TransitionToScreen(onDone);
	}

	/// <summary>
	/// Zooms fully in, then calls onDone.
	/// </summary>
	public void TransitionToScreen(Action onDone) {
		if (blockZoom) return;
		ZoomAnimated(1f, isBlocking: true);
		StartCoroutine(FinishTransition(onDone));
	}

	private IEnumerator FinishTransition(Action onDone) {
		Timer timer = new Timer(Mathf.Max(AnimatedPanDuration, AnimatedZoomDuration), UseRealTime);
		while (timer) {
			yield return null;
		}
		onDone();
	}
}
