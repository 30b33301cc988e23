using UnityEngine;

/// <summary>
/// Helps the system designer: holds the orbits still while a body is edited, finds a body's
/// instance and tells how elliptical a ring may get.
/// </summary>
public class DesignerSystemManager : MonoBehaviour
{
    private bool stopOrbits;

    public bool StopOrbits
    {
        get { return stopOrbits; }
        set
        {
            stopOrbits = value;
            if (Hub.SolarSystem.Instance != null)
            {
                foreach (SystemBody body in Hub.SolarSystem.Instance.bodies)
                {
                    body.StopOrbit = value;
                }
            }
        }
    }

    public SystemBody GetSystemBody(SystemBodyData data)
    {
        return Hub.SolarSystem.Spawner.GetInstance(data);
    }

    /// <summary>
    /// The ellipseness at which the ring's outer edge, bodies included, reaches the inner edge of
    /// the next ring out; 1 when no ring lies outside.
    /// </summary>
    public float MaxEllipseness(SystemRingData ring)
    {
        SystemRingData outer = ring.GetNearestSiblingOutward();
        if (outer == null || ring.RealRadius <= 0f)
        {
            return 1f;
        }
        float gap = (outer.RadiusMin - outer.BodyWidth) - (ring.RealRadius + ring.BodyWidth);
        return Mathf.Clamp01(gap / (2f * ring.RealRadius * GameSettings.MaxEllipseFrac));
    }
}
