using UnityEngine;

public static class SystemBodyUtils
{
	#region Public methods

	/// <summary>
	/// Checks to see the given ring is intersecting with any other rings on the body
	/// </summary>
	/// <returns>Returns the ring found</returns>
	public static SystemRingData GetObstructingRing(this SystemBodyData body, SystemRingData ring, float targetRadius)
	{
		// Uses the ring's own width as the target width.
		return body.GetObstructingRing(ring, targetRadius, ring.Width);
	}

	/// <summary>
	/// Checks to see the given ring is intersecting with any other rings on the body
	/// </summary>
	/// <returns>Returns the ring found</returns>
	public static SystemRingData GetObstructingRing(this SystemBodyData body, SystemRingData ring, float targetRadius, float targetWidth)
	{
		foreach (SystemRingData r in body.rings)
		{
			// Don't collide with ourselves :)
			if (r == ring)
			{
				continue;
			}

			if (AreRingsIntersecting(r.Radius, r.Width, targetRadius, targetWidth))
			{
				return r;
			}
		}
		return null;
	}

    /// <summary>
    /// Determines if two rings are overlapping
    /// </summary>
    public static bool AreRingsIntersecting(float ringARadius, float ringAWidth, float ringBRadius, float ringBWidth)
    {
        if (ringARadius > ringBRadius)
        {
            // A at 10 width 2 and B at 7 width 2: 10-2=8 < 7+2=9, so they intersect.
            if(ringARadius - ringAWidth < ringBRadius + ringBWidth)
            {
                return true;
            }
        }
        else if(ringARadius < ringBRadius)
        {
            if (ringARadius + ringAWidth > ringBRadius - ringBWidth)
            {
                return true;
            }
        }

        return ringARadius == ringBRadius;
    }

	/// <summary>
	/// Determines a scale for a body based on its radius
	/// User is responsible for assigning min and max radius
	/// </summary>
	/// <returns>The scale suggested by the designer</returns>
	public static float GetScaleForRadius(this SystemBodyData body, float radius)
	{
		// Returns 0 to 1, clamped at the meta info's min and max radius.
		return Mathf.InverseLerp(body.metaInfo.minRadius, body.metaInfo.maxRadius, radius);
	}

	/// <summary>
	/// Determines what a radius should be based on the scale given, intended to be the inverse of GetScaleForRadius
	/// User is responsible for assigning min and max radius
	/// </summary>
	public static float GetRadiusForScale(this SystemBodyData body, float scale)
	{
		return Mathf.Lerp(body.metaInfo.minRadius, body.metaInfo.maxRadius, scale);
	}

	/// <summary>
	/// Gets the next body radius-wise in the given direction
	/// </summary>
	/// <returns>A SystemBodyData reference, can be null</returns>
	public static SystemBodyData GetNextSibling(this SystemBodyData body, bool clockwise = true)
	{
		// A lone body on its ring has no sibling.
		if (body.parentRing == null || body.parentRing.BodyCount == 1)
		{
			return null;
		}

		// Clockwise negates the forward distances so the most negative one, the farthest forward,
		// wins the minimum.
		float mod = clockwise ? -1 : 1;
		// Wraps progress into 0 to 1 so values from past laps compare correctly.
		float startProgress = Mathf.Repeat(body.startProgressOnRing, 1);

		SystemBodyData closest = null;
		float closestDistance = float.MaxValue;

		foreach (SystemBodyData sibling in body.parentRing.Bodies)
		{
			if (body == sibling)
			{
				continue;
			}

			// Start 0.9 and sibling 0.1 gives Repeat(-0.8,1)=0.2 forward.
			float distance = mod * Mathf.Repeat(sibling.startProgressOnRing - startProgress, 1);
			if (distance < closestDistance)
			{
				closest = sibling;
				closestDistance = distance;
			}
		}

		return closest;
	}

    public static SystemRingData GetSmallestRing(this SystemBodyData body)
    {
        SystemRingData smallest = null;
        // With no rings this returns null.
        float smallestRadius = Mathf.Infinity;

        foreach (SystemRingData ring in body.rings)
        {
            if (ring.Radius < smallestRadius) {
                smallest = ring;
                smallestRadius = ring.Radius;
            }
        }
        return smallest;
    }

	#endregion
}
