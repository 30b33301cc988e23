/*
 * Extension methods giving a SystemBody's orbital speed and velocity, plus Newtonian gravity
 * formulas using a fixed constant. Velocity is recursive: each body combines its orbit tangent
 * with its parent's velocity, and the chain ends at a body without a parent ring, which
 * contributes zero.
 */
using Spline;
using UnityEngine;

public static class GravityUtils
{
	public const float GRAVITATIONALCONSTANT = 0.00667384f;

	public static Vector2 GetBodyVelocity(this SystemBody body)
	{
		if (body.data.parentRing == null)
		{
			return Vector3.zero;
		}

		Vector2 tangent = Math2D.TangentOfEllipse(body.data.parentRing.Ellipse, body.orbitProgress);
		return GetBodyVelocity(body.orbitParent) - tangent * GetOrbitSpeed(body);
	}
	
	public static float GetOrbitSpeed(this SystemBody body)
	{
		if (body.data.parentRing == null)
		{
			return 0;
		}
		
		// One circumference per revolution: circumference 20 at orbitRps 0.5 gives 10.
		return body.data.parentRing.Ellipse.circumferance * body.orbitRps;
	}
	
	public static float CaluculateSpeedForOrbit(this SystemBody body, float orbitHeight)
	{
		// Circular-orbit speed sqrt(G·M/r), with r measured from the body's centre.
		return Mathf.Sqrt(GRAVITATIONALCONSTANT * body.mass / (body.radius + orbitHeight));
	}
	
	public static float CalculateForceBetween(float massA, float massB, float sqrDist)
	{
		return (GRAVITATIONALCONSTANT * (massA * massB)) / sqrDist;
	}
}
