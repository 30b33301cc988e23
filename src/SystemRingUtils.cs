using System;
using UnityEngine;

public static class SystemRingUtils
{
	/// <summary>
	/// Gets the coordinates of the point on the parent ring
	/// </summary>
	/// <returns>The coordinates on screen</returns>
	public static Vector2 GetPosition (this SystemRingData data, float point)
	{
		return Math2D.PointOnEllipse(data.Ellipse, point);
	}

	/// <summary>
	/// Gets the progress of the ring at the given point
	/// </summary>
	public static float GetPosition(this SystemRingData data, Vector2 point)
	{
		Vector2 delta = point - data.Position;
		// Angle 90 degrees gives 0.25, offset by EllipseAngle; the result isn't wrapped to 0 to 1.
		return Math2D.GetFullAngle(Vector2.right, delta) / 360f + data.EllipseAngle;
	}

	/// <summary>
	/// Gets the maximum meaningful width of this ring
	/// Returns 0 if the ring already has an object covering all of it
	/// </summary>
	public static float GetMaxFreeWidth(this SystemRingData ring)
	{
		float fixedWidth = 0;

		foreach (SystemBodyData body in ring.Bodies)
		{
			fixedWidth += body.fixedWidth;
		}

		// Can go negative if bodies' fixed widths exceed the circumference.
		return ring.Ellipse.circumferance - fixedWidth;
	}

    /// <summary>
    /// Tries positions one body-width apart around the ring; returns null when every step overlaps
    /// a body.
    /// </summary>
    public static float? FindFreePosition(this SystemRingData data, float width) {
        // Random start offset
        float start = Mathf.PI * 2f * UnityEngine.Random.value;

        // Just spin in a circle starting at random
        float sampleWidth = width / (Mathf.PI * 2f * data.Radius);
        // Zero or negative width makes this loop never end.
        for (float i = 0; i < 1; i += sampleWidth)
        {
            bool intersect = false;

            foreach (SystemBodyData body in data.Bodies)
            {
                if (data.IsIntersecting(body.startProgressOnRing, body.fixedWidth, i + start, width))
                {
                    intersect = true;
                }
            }

            if (!intersect)
            {
                return i + start;
            }
        }
        return null;
    }
	/// <summary>
	/// Searches for the first SystemBodyData that would collide with the specified position if the given body moved there
	/// </summary>
	public static SystemBodyData GetObstructingBody(this SystemRingData data, SystemBodyData body, float targetPosition)
	{
		// Tests with the moving body's width while others use their fixedWidth.
		return data.GetObstructingBody(body, targetPosition, body.width);
	}

	/// <summary>
	/// Searches for the first SystemBodyData that would collide with the specified position if the given body moved there
	/// </summary>
	public static SystemBodyData GetObstructingBody(this SystemRingData data, SystemBodyData body, float targetPosition, float targetWidth)
	{
		foreach (SystemBodyData b in data.Bodies)
		{
			// Don't collide with ourself
			if (b == body)
			{
				continue;
			}

            if(data.IsIntersecting(b.startProgressOnRing, b.fixedWidth, targetPosition, targetWidth))
            {
                return b;
            }
		}
		return null;
	}

    /// <summary>
    /// Compares the straight distance between the two points against the sum of widths, treated as
    /// radii.
    /// </summary>
    public static bool IsIntersecting(this SystemRingData data, float posA, float widthA, float posB, float widthB) {
        Vector3 deltaBodyPos = data.GetPosition(posA) - data.GetPosition(posB);
        // Squared on both sides to avoid a square root.
        return deltaBodyPos.sqrMagnitude < (widthA + widthB) * (widthA + widthB);
    }

	/// <summary>
	/// Finds the ring nearest to this one that is lower in the hierarchy
	/// </summary>
	/// <returns>Null if it doesn't exist, otherwise returns the closest ring</returns>
	public static SystemRingData GetNearestRingInward(this SystemRingData ring)
	{
		// Climbs up to the first ring whose owner has other rings, so moons step out to the
		// nearest planet ring.
		SystemRingData first = ring.GetFirstParentRingWithSiblings();
		SystemRingData nearest = first.GetNearestSiblingInward();
		
		if (nearest == null)
		{
			return null;
		}
		
		// Descends into the widest body's widest ring so the move lands on the innermost matching
		// level.
		return nearest.GetDeepestSubRing();
	}
	
	public static SystemRingData GetNearestRingOutward(this SystemRingData ring)
	{
		SystemRingData first = ring.GetFirstParentRingWithSiblings();
		SystemRingData nearest = first.GetNearestSiblingOutward();
		
		if (nearest == null)
		{
			return null;
		}
		
		return nearest.GetDeepestSubRing();
	}
	
	public static SystemRingData GetNearestSiblingOutward(this SystemRingData ring)
	{
		SystemRingData nearestSibling = null;
		
		// Ties on radius keep the first ring found.
		foreach (SystemRingData r in ring.Owner.rings)
		{
			if (r == ring)
			{
				continue;
			}
			
			if (r.Radius > ring.Radius)
			{
				if (nearestSibling == null || r.Radius - ring.Radius < nearestSibling.Radius - ring.Radius)
				{
					nearestSibling = r;
				}
			}
		}
		
		return nearestSibling;
	}
	
	public static SystemRingData GetNearestSiblingInward(this SystemRingData ring)
	{
		SystemRingData nearestSibling = null;
		
		foreach (SystemRingData r in ring.Owner.rings)
		{
			if (r == ring)
			{
				continue;
			}
			
			if (r.Radius < ring.Radius)
			{
				if (nearestSibling == null || ring.Radius - r.Radius < ring.Radius - nearestSibling.Radius)
				{
					nearestSibling = r;
				}
			}
		}
		
		return nearestSibling;
	}
	
	public static SystemRingData GetFirstParentRingWithSiblings(this SystemRingData ring)
	{
		SystemBodyData parentBody = ring.Owner;
		
		// A top body with a single ring gives that ring, which has no siblings.
		if (parentBody.ringCount > 1 || parentBody.parentRing == null)
		{
			return ring;
		}
		
		return parentBody.parentRing.GetFirstParentRingWithSiblings();
	}
	
	public static SystemRingData GetDeepestSubRing(this SystemRingData ring)
	{
        SystemBodyData widestBody = ring.GetWidestBody();
		// A ring with no bodies of positive width is itself the deepest.
		if (widestBody == null)
			return ring;

		SystemRingData widestRing = widestBody.GetWidestRing();
		
		if (widestRing == null)
			return ring;
		
		return widestRing.GetDeepestSubRing();
	}
	
	private static SystemRingData GetWidestRing(this SystemBodyData body)
	{
        SystemRingData widestRing = null;
        // Starting at 0 skips rings of zero width.
        float maxWidth = 0;

        foreach (SystemRingData ring in body.rings)
        {
            float width = ring.Width;
            if (width > maxWidth) {
                maxWidth = width;
                widestRing = ring;
            }
        }

        return widestRing;
	}

    private static SystemBodyData GetWidestBody(this SystemRingData ring) {
        SystemBodyData widestBody = null;
        float maxWidth = 0;

        foreach (SystemBodyData body in ring.Bodies) {
            float bodyWidth = body.width;
            if (bodyWidth > maxWidth) {
                maxWidth = bodyWidth;
                widestBody = body;
            }
        }

        return widestBody;
    }
}
