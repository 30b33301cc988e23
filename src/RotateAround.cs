/*
 * Orbits around the position of the around transform, about world up, at speed degrees per second.
 * Does nothing while around is unset.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
	private Transform _trans;
	public Transform around;
	public float speed = 1.0f;

	private Transform trans { get { if (_trans == null) { _trans = transform; } return _trans; } }

	void Update()
	{
		if (around == null)
		{
			return;
		}

		trans.RotateAround(around.position, Vector3.up, speed * Time.deltaTime);
	}
}
