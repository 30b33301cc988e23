using System;
using Swizzle;
using UnityEngine;

/// <summary>
/// Keeps this UI element over its target's place on the screen, on the UI canvas above it.
/// </summary>
public class TargetIndicationUI : MonoBehaviour {

	private Transform target;
	private UICanvas canvas;

	public event Action<Transform> onTargetAssigned;

	public Transform Target {
		get { return target; }
		set {
			target = value;
			UpdatePosition();
			if (onTargetAssigned != null) {
				onTargetAssigned(value);
			}
		}
	}

	protected void OnEnable() {
		canvas = gameObject.GetComponentInParents<UICanvas>();
		UpdatePosition();
	}

	/// <summary>
	/// Runs in LateUpdate, after the camera has moved this frame.
	/// </summary>
	protected void LateUpdate() {
		UpdatePosition();
	}

	private void UpdatePosition() {
		if (target == null || canvas == null) {
			return;
		}
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(target.position);
		transform.position = canvas.ScreenPosToCanvasPos(screenPosition).xy0();
	}
}
