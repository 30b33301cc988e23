using UnityEngine;

/// <summary>
/// Helpers the game calls on the engine's rects and bounds.
/// </summary>
public static class ShapeExtensions
{
    /// <summary>
    /// The rect moved in by the amount on every side.
    /// </summary>
    public static Rect Shrink(this Rect rect, float amount)
    {
        return new Rect(rect.x + amount, rect.y + amount, rect.width - amount * 2f, rect.height - amount * 2f);
    }

    /// <summary>
    /// The nearest point inside the rect.
    /// </summary>
    public static Vector2 Clamp(this Rect rect, Vector2 point)
    {
        return new Vector2(Mathf.Clamp(point.x, rect.xMin, rect.xMax), Mathf.Clamp(point.y, rect.yMin, rect.yMax));
    }

    /// <summary>
    /// The nearest point inside the bounds.
    /// </summary>
    public static Vector3 Clamp(this Bounds bounds, Vector3 point)
    {
        return Vector3.Max(bounds.min, Vector3.Min(bounds.max, point));
    }
}
