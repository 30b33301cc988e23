/*
 * Carries one collision with a SystemBody: the contact position, a direction, an outward vector
 * and the relative velocity.
 */
using UnityEngine;

public struct CollisionInfo {
	public SystemBody body;
	public Vector2 position;
	public Vector2 direction;
	public Vector2 outOfObjectVector;
	public Vector2 relativeVelocity;

	/// <summary>
	/// The Vector3 velocity converts implicitly to the Vector2 field, so its z component is
	/// dropped.
	/// </summary>
	public CollisionInfo(SystemBody body, Vector2 position, Vector2 direction, Vector2 outOfObjectVector, Vector3 relativeVelocity) {
		this.body = body;
		this.position = position;
		this.direction = direction;
		this.outOfObjectVector = outOfObjectVector;
		this.relativeVelocity = relativeVelocity;
	}
}
