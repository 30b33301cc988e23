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
    /// touches a circle round the body, on the side the ship already passes it. The circle is the
    /// one whose line the body's gravity bends down to the orbit, so the ship arrives moving along
    /// the orbit; the body is taken where it will be when the ship gets there. The orbit radius is
    /// in body radii above the surface.
    /// </summary>
    public static Vector2 GetPositionForOrbitting(SystemBody body, Vector2 position, Vector2 velocity, float radius)
    {
        float orbitDistance = body.radius * (1f + radius);
        float speed = velocity.magnitude;
        Vector2 bodyPosition = body.GetPosition(speed > 0f ? Vector2.Distance(body.position, position) / speed : 0f);
        Vector2 offset = position - bodyPosition;
        float distance = offset.magnitude;
        Vector2 direction = distance > 0f ? offset / distance : Vector2.right;
        if (distance <= orbitDistance)
        {
            return bodyPosition + direction * orbitDistance;
        }
        Vector2 relativeVelocity = velocity - body.GetBodyVelocity();
        // Speed gained falling from here to the orbit, as squares; gravity is full within 2 radii
        // and fades out beyond, so the line is kept within them.
        float orbitSpeed = body.CaluculateSpeedForOrbit(radius * body.radius);
        float fallSpeed = body.CaluculateSpeedForOrbit(Mathf.Min(distance, body.radius * 2f) - body.radius);
        float aim = Mathf.Min(orbitDistance * Mathf.Sqrt(1f + 2f * (orbitSpeed * orbitSpeed - fallSpeed * fallSpeed) / Mathf.Max(relativeVelocity.sqrMagnitude, 1f)), body.radius * 2f);
        if (aim >= distance)
        {
            aim = orbitDistance;
        }
        float side = Mathf.Sign(direction.x * relativeVelocity.y - direction.y * relativeVelocity.x);
        float tangentAngle = Mathf.Acos(aim / distance) * Mathf.Rad2Deg;
        return bodyPosition + Math2D.Rotate(direction, side * tangentAngle) * aim;
    }
}
