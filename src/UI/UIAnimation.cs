using UnityEngine;

/// <summary>
/// A pose for every point of an animation, t running from 0 (start) to 1 (end), played by a
/// UIAnimationPlayer over its duration in seconds.
/// </summary>
public abstract class UIAnimation : MonoBehaviour
{
	public abstract float duration { get; }

	public abstract void Sample(float t);
}
