using UnityEngine;

/// <summary>
/// Linearly interpolates between two colors to create a pulsing effect
/// Only works with UnityEngine.Renderer components with materials that
/// have a "_TintColor" html color property.
/// </summary>
public class PulseColor : MonoBehaviour 
{	
	/// <summary>
	/// The min color.
	/// </summary>
	[SerializeField] private Color minColor = new Color(0, 0, 0);
	
	/// <summary>
	/// The max color.
	/// </summary>
	[SerializeField] private Color maxColor = new Color(1, 1, 1);

	/// <summary>
	/// The speed.
	/// </summary>
	[SerializeField] private float speed = 1;
	
	/// <summary>
	/// The renderer.
	/// </summary>
	[SerializeField] private Renderer renderer;

	[SerializeField] private bool pulseScale;

	[SerializeField] private float MinScale = 1.0f;
	[SerializeField] private float MaxScale = 2.0f;

	private float scale;
	private float offset;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// This gives a random phase within half a cycle, so pulsing objects drift apart. Speed
		// must be nonzero. For example, with speed 2 the offset falls in [0, 0.5) s.
		offset = Random.Range(0, 1f / speed);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Colour changes only on every fourth frame, and only when this feature is enabled. Scale
		// below changes every frame. Real time keeps pulsing while timeScale is zero.
		if (LowEndSettings.IsFeatureSupported(LowEndSettings.GraphicalFeature.ExcessiveCode) && Time.frameCount % 4 == 0)
		{
			renderer.material.SetColor("_TintColor", Color.Lerp(minColor, maxColor, EasingFunction.easeInOut.Ease(Mathf.PingPong((Time.realtimeSinceStartup + offset) * speed, 1f))));
		}
		if(pulseScale)
		{
			// PingPong climbs 0→1 over 1/speed seconds and falls back over the next 1/speed
			// seconds.
			scale = Math.Lerp(MinScale, MaxScale, EasingFunction.easeInOut.Ease(Mathf.PingPong((Time.realtimeSinceStartup + offset) * speed, 1f)));
			transform.localScale = new Vector3(scale, scale, scale);
		}
	}
}
