/*
 * Describes one body in a system tree: its library meta info, its place on a parent ring, its
 * scale, design values and owned rings. Sizes come from meta info and scale. The width property
 * folds in every ring and, through them, every body below, so layout values depend on the whole
 * subtree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SystemBodyData
{
    // Constants
    public const float DEFAULT_SCALE = 0.5f;
	public const float MIN_BODY_RADIUS = 0.001f;
    
    // Private Variables

    [JSON.JsonName("id")]
    public string metaInfoId;
    private SystemBodyLibrary.Info _metaInfo;

    [JSON.JsonName("rot"), SerializeField] 
    public float rotationSpeed;
    
    [JSON.JsonName("pos")] 
    public float startProgressOnRing;
    
    [JSON.JsonName("sc"), SerializeField] 
    public float scale = DEFAULT_SCALE;

    [SerializeField, JSON.JsonName("dsv")] 
    private Dictionary<string, float> _designValues = new Dictionary<string, float>();
    
    [JSON.JsonName("rng"), SerializeField] 
    private SystemRingData[] _rings = new SystemRingData[0];

    // Properties

    public SystemBodyLibrary.Info metaInfo
    {
        // Resolved lazily from metaInfoId. An unknown id falls back to a Planet entry and rewrites
        // metaInfoId to match it. The setter keeps both in step and throws on null.
        get
        {
            if (_metaInfo == null) 
            { 
                _metaInfo = SystemBodyLibrary.GetBodyInfo(metaInfoId);
                if(_metaInfo == null)
                {
					_metaInfo = SystemBodyLibrary.GetBodyOfType(SystemBodyLibrary.Type.Planet);
                    metaInfoId = _metaInfo.id;
                }
            }
            return _metaInfo;
        }
        set
        {
            _metaInfo = value;
            metaInfoId = value.id;
        }
    }

    public Dictionary<string, float> DesignValues
    {
        get { return _designValues; }
        set { _designValues = value; }
    }

    public SystemRingData parentRing { get; set; }

    public IEnumerable<SystemRingData> rings
    {
        get { return _rings; }
        set { _rings = value.ToArray(); }
    }

    public int ringCount
    {
        get { return _rings.Length; }
    }

    public float realRadius
    {
        // Mathf.Lerp clamps scale to 0..1. With radii 1 and 3, a scale of 0.5 gives 2, and setting
        // 2.5 stores 0.75.
        get { return Mathf.Lerp(metaInfo.minRadius, metaInfo.maxRadius, scale); }
        set { scale = Mathf.InverseLerp(metaInfo.minRadius, metaInfo.maxRadius, value); }
    }

    public float maxRadius
    {
        get{ return metaInfo.maxRadius; }
    }

    public float radiusWithMargin
    {
        get
        {
            float radius = realRadius * GameSettings.MinBodySpacingFraction;
            // Bodies with no parent ring get 20 extra units of margin.
            if(parentRing == null)
            {
                radius += 20.0f;
            }

            return radius;
        }
    }

    public float width
    {
        get
        {
            float m = radiusWithMargin;
            // Each ring's outer edge is Radius + Width. Width includes its bodies' widths, so this
            // recurses through the subtree.
            foreach (var r in rings) { m = Mathf.Max(m, r.Radius + r.Width); }
            return m;
        }
    }

    public float fixedWidth
    {
        get
        {
            // Moon width applies only when this body's ring belongs to a body that itself sits on
            // a ring.
            if(parentRing != null && parentRing.Owner != null && parentRing.Owner.parentRing != null)
            {
                return GameSettings.FixedMoonWidth;
            }
            else
            {
                return GameSettings.FixedBodyWidth;
            }
        }
    }

    public Vector2 startPosition
    {
        get
        {
            if (parentRing == null)
            {
                return Vector2.zero;
            }

            return SystemRingUtils.GetPosition(parentRing, startProgressOnRing);
        }
    }

    public SystemRingData AddRing(float radius, float speed)
    {
        var newRing = new SystemRingData();
        newRing.Owner = this;
        newRing.Radius = radius;
        newRing.Speed = speed;
        // A new ring has zero ellipseness, so the stored radius equals the given one. Concat
        // builds a new array, and earlier results of rings keep the old one.
        _rings = _rings.Concat(new SystemRingData[] { newRing }).ToArray();
        return newRing;
    }

    public void DeleteRing(SystemRingData ring)
    {
        // Removes by reference and leaves the ring's Owner unchanged.
        _rings = _rings.Where(r => r != ring).ToArray();
    }
}
