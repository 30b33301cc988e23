/*
 * Each frame tints this object's Light toward a color read from another renderer's first material:
 * blendAmount 0 gives white, 1 gives the material color, and 0.5 lands halfway between.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightColorFromMaterial : MonoBehaviour
{
	[SerializeField]
	private Renderer		materialRenderer = null;

	private Light			light = null;

	[Range(0f, 1f)]
	[SerializeField]
	private float			blendAmount = 1f;

	[SerializeField]
	private string			propertyName = "_Color";

	void Awake()
	{
		light = GetComponent<Light>();
	}

	void Update()
	{
		light.color = Color.Lerp(Color.white, materialRenderer.materials[0].GetColor(propertyName), blendAmount);
	}
}
