using UnityEngine;

/// <summary>
/// Linearly interpolates between two scale values to create a pulsing effect
/// </summary>
public class PulseScale : MonoBehaviour 
{	
	/// <summary>
	/// Trans property
	/// </summary>
	private Transform trans;

	/// <summary>
	/// The minimum scale
	/// </summary>
	[SerializeField] private float minScale = 1;
	
	/// <summary>
	/// The maximum scale
	/// </summary>
	[SerializeField] private float maxScale = 2;

	/// <summary>
	/// The speed.
	/// </summary>
	[SerializeField] private float speed = 1;

	private float offset;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		trans = transform;
		// This gives a random phase of up to half a cycle, so instances don't pulse together.
		offset = Random.Range(0, 1f / speed);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Time.time freezes the pulse while paused. At speed 1, one full grow-and-shrink takes 2
		// s.
		trans.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, EasingFunction.easeInOut.Ease(Mathf.PingPong((Time.time + offset) * speed, 1f)));
	}
}
