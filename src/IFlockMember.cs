/*
 * Flock member with a position, an influence range, push and removal flags, and a way to take
 * external forces.
 */
using UnityEngine;

public interface IFlockMember {

	GameObject connectedGameObject { get; }
	Vector3 position { get; }
	float influenceRange { get; }
	bool isActive { get; }
	bool removeFromFlock { get; set; }
	bool canBePushed { get; }
	void ApplyExternalForce(Vector3 force);
}
