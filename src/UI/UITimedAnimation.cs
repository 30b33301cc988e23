using UnityEngine;

/// <summary>
/// A UIAnimation of a set length whose samples first go through its easing effect.
/// </summary>
public abstract class UITimedAnimation : UIAnimation
{
	[SerializeField]
	private float length = 1f;

	[SerializeField]
	private EasingFunction effect;

	public override float duration { get { return length; } }

	public override void Sample(float t)
	{
		SampleWithEffect(effect.Ease(t));
	}

	protected abstract void SampleWithEffect(float t);
}
