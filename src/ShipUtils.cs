using UnityEngine;

/// <summary>
/// Steering arithmetic for the ship in the game plane; angles in degrees, counter-clockwise.
/// </summary>
public static class ShipUtils
{
    /// <summary>
    /// Turning force toward the direction, in units of 10 degrees: the angle still to turn less
    /// the angle the present spin needs to stop at the given force. Its sign says which way to
    /// push; it falls to zero as the ship settles on the direction.
    /// </summary>
    public static float CalculateAngularForce(Vector2 forward, float angularVelocity, float maxAngularForce, Vector2 direction)
    {
        float angle = Math2D.GetSignedAngle(forward, direction);
        float stoppingAngle = maxAngularForce > 0f ? angularVelocity * Mathf.Abs(angularVelocity) / (2f * maxAngularForce) : 0f;
        return (angle - stoppingAngle) / 10f;
    }

    /// <summary>
    /// The part of the velocity that goes along the direction (a unit vector); none when moving
    /// away from it.
    /// </summary>
    public static Vector2 GetGoodVelocity(Vector2 velocity, Vector2 direction)
    {
        return direction * Mathf.Max(0f, Vector2.Dot(velocity, direction));
    }

    /// <summary>
    /// Distance needed to stop from the speed at the given deceleration.
    /// </summary>
    public static float CalculateBrakingDistance(float velocity, float maxThrust)
    {
        return maxThrust > 0f ? velocity * velocity / (2f * maxThrust) : float.PositiveInfinity;
    }

    /// <summary>
    /// Where to head to enter an orbit around the body: the point where a line from the ship
    /// touches the orbit circle, on the side the ship already passes the body. The orbit radius is
    /// in body radii above the surface.
    /// </summary>
    public static Vector2 GetPositionForOrbitting(SystemBody body, Vector2 position, Vector2 velocity, float radius)
    {
        float orbitDistance = body.radius * (1f + radius);
        Vector2 offset = position - body.position;
        float distance = offset.magnitude;
        Vector2 direction = distance > 0f ? offset / distance : Vector2.right;
        if (distance <= orbitDistance)
        {
            return body.position + direction * orbitDistance;
        }
        float side = Mathf.Sign(direction.x * velocity.y - direction.y * velocity.x);
        float tangentAngle = Mathf.Acos(orbitDistance / distance) * Mathf.Rad2Deg;
        return body.position + Math2D.Rotate(direction, side * tangentAngle) * orbitDistance;
    }
}
