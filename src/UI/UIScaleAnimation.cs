using UnityEngine;

/// <summary>
/// Scales this object's transform from one local scale to another.
/// </summary>
public class UIScaleAnimation : UITimedAnimation
{
	[SerializeField]
	private Vector3 from = Vector3.zero;

	[SerializeField]
	private Vector3 to = Vector3.one;

	protected override void SampleWithEffect(float t)
	{
		transform.localScale = Vector3.Lerp(from, to, t);
	}
}
