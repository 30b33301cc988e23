using UnityEngine;

/// <summary>
/// Pulse the intensity of a light
/// </summary>
public class PulseLight : MonoBehaviour
{
	/// <summary>
	/// The minimum intensity.
	/// </summary>
	[SerializeField] private float minIntensity = 1;

	/// <summary>
	/// The max intensity.
	/// </summary>
	[SerializeField] private float maxIntensity = 2;
	
	/// <summary>
	/// The speed.
	/// </summary>
	[SerializeField] private float speed = 1;

	/// <summary>
	/// The light.
	/// </summary>
	[SerializeField] private Light light;

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update() 
	{
		// There is no random offset, so all lights pulse in step. Time.time stops while timeScale
		// is zero.
		light.intensity = Mathf.Lerp(minIntensity, maxIntensity, EasingFunction.easeInOut.Ease(Mathf.PingPong(Time.time * speed, 1f)));
	}
}
