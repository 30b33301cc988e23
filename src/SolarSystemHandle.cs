/*
 * Wraps a spawned solar system's root GameObject, its data and its body components, and answers
 * gravity and collision queries against those bodies. _gravBodies is kept as the subset of _bodies
 * whose simulateGravity is set, and AddBody and DeleteBody update both arrays together. Every
 * change rebuilds the arrays, so a reference taken from bodies before a change keeps the old
 * contents.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SolarSystemHandle
{
	public GameObject solarSystemObject { get; private set; }
	public SolarSystemData data { get; set; }
	public string name { get { return data.Name; } }

	public IEnumerable<SystemBody> bodies { get { return _bodies; } }
	public SystemBody[] _bodies;
	public SystemBody[] _gravBodies;

	public SolarSystemHandle(GameObject solarSystemObject, SolarSystemData data, IEnumerable<SystemBody> bodies)
	{
		this.solarSystemObject = solarSystemObject;
		this.data = data;

		// ToArray copies the sequence, so later changes to the caller's collection do not reach
		// this handle.
		_bodies = bodies.ToArray();
		_gravBodies = _bodies.Where(b => b.simulateGravity).ToArray();
	}

	public void AddBody(SystemBody body)
	{
		_bodies = _bodies.Concat(new SystemBody[] { body }).ToArray();
		if (body.simulateGravity) _gravBodies = _gravBodies.Concat(new SystemBody[] { body }).ToArray();
	}

	public void DeleteBody(SystemBody body)
	{
		_bodies = _bodies.Where(b => b != body).ToArray();
		if (body.simulateGravity) _gravBodies = _gravBodies.Where(b => b != body).ToArray();
	}

	public Vector2 GetGravity(Vector2 position, float mass = 1, float time = 0, bool realGravity = false)
	{
		Vector2 acc = Vector2.zero;
		for (int i = 0; i < _bodies.Length; i++)
		{
			var b = _bodies[i];
			if (b.simulateGravity)
			{
				Vector2 d = b.GetPosition(time) - position;
				// A body exactly at the query point is skipped, because the normal below would
				// divide by zero.
				if (d == Vector2.zero) continue;

				float sqrMag = d.sqrMagnitude;
				float mag = Mathf.Sqrt(sqrMag);
				// Dividing by at least the squared radius caps the pull inside a body at its
				// surface value; for radius 2 at distance 1, the divisor is 4 rather than 1.
				float pull = GravityUtils.GRAVITATIONALCONSTANT * b.mass / Mathf.Max(sqrMag, b.sqrRadius);
				if (!realGravity)
				{
					// Unless realGravity is set, the pull fades between two and two-and-a-half
					// radii: at or within 2r the factor is 1, and at or beyond 2.5r it is 0, so
					// distant bodies pull nothing.
					pull *= Easing.EaseInOutQuad(1.0f, 0.0f, Mathf.InverseLerp(b.radius * 2, b.radius * 2.5f, mag));
				}

				Vector2 normal = d / mag;
				acc += normal * pull;
			}
		}
		return acc;
	}

	public CollisionInfo? GetCollision(Vector2 position, float radius, Vector2 velocity, float time = 0)
	{
		// Returns the first overlapping body in array order, not the nearest one.
		for (int i = 0; i < _bodies.Length; i++)
		{
			var b = _bodies[i];

			Vector2 p;
			// At time zero, or for an unparented body, the current fixed-step position is used
			// instead of a prediction.
			if (time == 0 || b.orbitParent == null)
			{
				p = b.position;
			}
			else
			{
				p = b.GetPosition(time);
			}

			Vector2 d = new Vector2(p.x - position.x, p.y - position.y);

			float sqrMag = d.x * d.x + d.y * d.y;
			// Overlap means the centre distance is below the sum of the radii, compared squared to
			// avoid a square root on misses.
			if (sqrMag < (b.radius + radius) * (b.radius + radius))
			{
				float mag = Mathf.Sqrt(sqrMag);
				Vector2 normal = d / mag;
				Vector2 contactPoint = p - normal * b.radius;
				// The normal points from the object toward the body, so pushOut moves the object
				// away by the overlap depth; radii 3 and 1 at distance 3 give a push of length 1.
				Vector2 pushOut = -normal * ((b.radius + radius) - mag);
				Vector2 bodyVelocity = GravityUtils.GetBodyVelocity(b);

				// The reported velocity is relative to the moving body.
				return new CollisionInfo(b, contactPoint, normal, pushOut, velocity - bodyVelocity);
			}
		}
		return null;
	}
}
