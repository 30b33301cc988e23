/*
 * Each frame, keeps this object's Z axis aimed at a light fixed at the world origin.
 * rotationOffset lets the projector's own model orientation differ from that axis.
 */
using UnityEngine;

public class PlanetShadowProjector : MonoBehaviour
{
    [SerializeField]
    Vector3 rotationOffset = Vector3.zero;
	
    Transform trans = null;

	protected Vector3 LightPosition
	{
		get { return Vector3.zero; }
	}

	protected void Awake()
	{
		trans = transform;
	}

	protected void Update()
	{
		// The Z axis should face the light:
		Quaternion offset = Quaternion.Euler(rotationOffset);
		Vector3 toLight = LightPosition - trans.position;
		// Within about 0.003 units of the origin (squared length 1e-5), the direction is too short
		// to aim along, so the rotation falls back to identity.
		Quaternion q = toLight.sqrMagnitude > 1e-5f ? Quaternion.LookRotation(toLight) : Quaternion.identity;

		trans.rotation = q * Quaternion.Inverse(offset);
	}

	protected void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(transform.position, 0.5f);
		Gizmos.DrawSphere(LightPosition, 0.5f);
		Gizmos.DrawLine(LightPosition, transform.position);
	}
}
