using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A layer of the camera system: blends its behaviours, each by its weight, over the positioning it
/// is given. Weights move to their targets in real time, so fades also run while the game is paused.
/// </summary>
public class CameraLayer : MonoBehaviour {

	private class Fade {
		public CameraBehaviour behaviour;
		public float weight;
		public float target;
		public float speed;
	}

	// In blending order: the behaviour faded in last is blended over the others.
	private readonly List<Fade> fades = new List<Fade>();

	/// <summary>
	/// The behaviour last cross-faded to; null once the layer is cross-faded out.
	/// </summary>
	public CameraBehaviour currentBehaviour { get; private set; }

	/// <summary>
	/// Fades the behaviour fully in and every other one out over time seconds. A null behaviour fades
	/// the whole layer out, so the layers below show through.
	/// </summary>
	public void CrossFade(CameraBehaviour behaviour, float time) {
		currentBehaviour = behaviour;
		foreach (Fade fade in fades.ToArray()) {
			if (fade.behaviour == behaviour) {
				fades.Remove(fade);
				fades.Add(fade);
			}
			Blend(fade.behaviour, 0f, time);
		}
		if (behaviour != null) {
			Blend(behaviour, 1f, time);
		}
	}

	/// <summary>
	/// Moves the behaviour's weight to the given weight over time seconds, or at once for no time.
	/// </summary>
	public void Blend(CameraBehaviour behaviour, float weight, float time) {
		Fade fade = fades.Find(f => f.behaviour == behaviour);
		if (fade == null) {
			fade = new Fade();
			fade.behaviour = behaviour;
			fades.Add(fade);
		}
		fade.target = weight;
		fade.speed = time > 0f ? 1f / time : 0f;
		if (time <= 0f) {
			fade.weight = weight;
		}
	}

	/// <summary>
	/// Advances the weights by this frame's time and blends each behaviour over the positioning in
	/// turn. Behaviours faded out, or destroyed, are dropped.
	/// </summary>
	public CameraPositioning Apply(CameraPositioning positioning) {
		foreach (Fade fade in fades.ToArray()) {
			fade.weight = Mathf.MoveTowards(fade.weight, fade.target, fade.speed * Time.unscaledDeltaTime);
			if (fade.behaviour == null || fade.weight <= 0f && fade.target <= 0f) {
				fades.Remove(fade);
				continue;
			}
			CameraPositioning target = fade.behaviour.GetPositionAndOrientation(positioning);
			positioning.position = Vector3.Lerp(positioning.position, target.position, fade.weight);
			positioning.rotation = Quaternion.Slerp(positioning.rotation, target.rotation, fade.weight);
			positioning.fieldOfView = Mathf.Lerp(positioning.fieldOfView, target.fieldOfView, fade.weight);
		}
		return positioning;
	}
}
