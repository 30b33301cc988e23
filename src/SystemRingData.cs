/*
 * Describes one orbit ring owned by a body: a base radius widened by an ellipse factor, an angle,
 * a speed, and the bodies placed on it. Radius, Width and Ellipse are derived from the base radius
 * and Ellipseness. Width also reaches into the bodies' widths, which in turn reach their own
 * rings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SystemRingData
{    
    // Private Variables
    [SerializeField, JSON.JsonName("rad")]
    private float radius;
    
    [SerializeField, JSON.JsonName("el")]
    private float ellipseness;
    
    [JSON.JsonName("ang")]
    public float EllipseAngle;
    
    [JSON.JsonName("spd")]
    public float Speed;
    private float speedScale = 1.0f;
    
    [SerializeField, JSON.JsonName("bod")] 
    private SystemBodyData[] _bodies = new SystemBodyData[0];

    // Properties
    [JSON.JsonName("usr")]
    public SystemBodyData Owner { get; set; }

    public float RealRadius
    {
		get{ return radius; }
    }
    /// <summary>
    /// Radius includes the ellipse width, and the setter stores the base radius that gives it.
    /// </summary>
    public float Radius
    {
        get { return radius + EllipseWidth; }
        set
        {
            // Example: if MaxEllipseFrac times Ellipseness is 0.2, setting 120 stores 100, and the
            // getter returns 100 + 20 = 120. Set Ellipseness first, because changing it afterwards
            // moves Radius.
            radius = value / (1 + GameSettings.MaxEllipseFrac * Ellipseness);
        }
    }

    public float Ellipseness
    {
        get { return ellipseness; }
        set
        {
            ellipseness = Mathf.Clamp01(value);
        }
    }

    public float RadiusMin
    {
        get
        {
            // This equals the base radius, and RadiusMax is the base radius plus twice the ellipse
            // width.
            return Radius - EllipseWidth;
        }
    }

    public float RadiusMax
    {
        get
        {
            return Radius + EllipseWidth;
        }
    }

    public float Width
    {
        get
        {
            // Half the min-max spread is just EllipseWidth.
            float radiusDiff = (RadiusMax - RadiusMin) * 0.5f;            
            return radiusDiff + BodyWidth;
        }
    }

    public float EllipseWidth
    {
        get
        {
            return radius * GameSettings.MaxEllipseFrac * Ellipseness;
        }
    }

    public float BodyWidth
    {
        get
        {
            float n = 0.0f;
            // A ring without bodies has a BodyWidth of 0.
            foreach (var b in Bodies) { n = Mathf.Max(n, b.width); }
            return n;
        }
    }

    public Vector2 Position
    {
        get
        {
            // Needs an Owner; without one this throws NullReferenceException.
            return Owner.startPosition;
        }
    }

    public Math2D.Ellipse Ellipse
    {
        get
        {
            return new Math2D.Ellipse(Position, RadiusMin, RadiusMax, EllipseAngle);
        }
    }

    public float SpeedScale
    {
        get
        {
            return speedScale;
        }
        set
        {
            speedScale = value;
        }
    }

    public float rps
    {
        // Example: Speed 10, SpeedScale 1 and a circumference of 100 give 0.1.
        get { return (Speed * speedScale) / Ellipse.circumferance; }
    }

    public IEnumerable<SystemBodyData> Bodies
    {
        get { return _bodies; }
        set { _bodies = value.ToArray(); }
    }

    public int BodyCount
    {
        get { return _bodies.Length; }
    }

    /// <summary>
    /// True when none of the ring's bodies can be orbited.
    /// </summary>
    public bool RestrictOrbit
    {
        // A ring with no bodies also counts as restricted.
        get { return !_bodies.Any(b => b.metaInfo.allowOrbit); }
    }

    public void DeleteBody(SystemBodyData body)
    {
        // Removes by reference and leaves the body's parentRing set.
        _bodies = _bodies.Where(b => b != body).ToArray();
    }

    public SystemBodyData AddBody(SystemBodyLibrary.Info data, float position)
    {
        var newBody = new SystemBodyData();
        newBody.parentRing = this;
        newBody.startProgressOnRing = position;          
        // A null data throws in the metaInfo setter.
        newBody.metaInfo = data;
        _bodies = _bodies.Concat(new SystemBodyData[] { newBody }).ToArray();
        return newBody;
    }

}
