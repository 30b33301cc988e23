/*
 * Finds a nearby body the ship can orbit and hands the ship over to auto-orbit once it has stayed
 * idle inside that body's orbit band long enough. Update picks a target from the bodies in
 * targeting range, measures the ship's height above the surface and its tangential speed, and
 * calls AutoOrbit once progress reaches 1. LateUpdate fills or drains that progress depending on
 * whether the controller is idle. Every range is a multiple of the body's radius, and per-body
 * overrides replace the default settings.
 */
using System;
using System.Collections.Generic;
using SLinq;
using UnityEngine;

public class ShipOrbitting : MonoBehaviour 
{
	[Serializable]
	public class AutoOrbitSettings
	{
		[SerializeField] private float timeForOrbit = 5f;
		[SerializeField] private float minOrbitRadius = 0.1f;
		[SerializeField] private float maxOrbitRadius = 1f;
		[SerializeField] private float targettingRadius = 1.5f;
		[SerializeField] private float scale = 1f;
		[SerializeField] private bool allowAutoOrbit = true;
		
		public float OrbitTime { get { return timeForOrbit; } }
		/// <summary>
		/// Example: min 0.1, max 1 and scale 0.5 give a middle of 0.55 and a width of 0.45, so the
		/// scaled bounds are 0.325 and 0.775; scale shrinks or widens the band around its middle.
		/// </summary>
		public float MiddleOrbitRadius { get { return ((minOrbitRadius + maxOrbitRadius) / 2f); } }
		public float OrbitWidth { get { return (maxOrbitRadius - minOrbitRadius) * scale; } }
		public float MinOrbitRadius { get { return MiddleOrbitRadius - OrbitWidth / 2f; } }
		public float MaxOrbitRadius { get { return MiddleOrbitRadius + OrbitWidth / 2f; } }
		public float UnscaledMinOrbitRadius { get { return minOrbitRadius; } }
		public float UnscaledMaxOrbitRadius { get { return maxOrbitRadius; } }
		public float TargettingRadius { get { return targettingRadius; } }
		public float Scale { get { return scale; } }
		public bool AllowAutoOrbit { get { return allowAutoOrbit; } }
		
		public AutoOrbitSettings (float timeForOrbit, float minOrbitRadius, float maxOrbitRadius, float targettingRadius, float scale, bool allowAutoOrbit)
		{
			this.timeForOrbit = timeForOrbit;
			this.minOrbitRadius = minOrbitRadius;
			this.maxOrbitRadius = maxOrbitRadius;
			this.targettingRadius = targettingRadius;
			this.scale = scale;
			this.allowAutoOrbit = allowAutoOrbit;
		}
	}
	
	// Events
	public event Action<SystemBody> BodyOrbitted = (a) => {};
	
	// Inspector References
	[SerializeField] private ShipDependencies dependencies;
	[SerializeField] private ShipPhysics shipPhysics;
	[SerializeField] private ShipController shipController;
	[SerializeField] private AutoOrbitSettings defaultOrbitSettings;
	
	// Class Variables
	private Dictionary<SystemBody, AutoOrbitSettings> overrideOrbitSettings = new Dictionary<SystemBody, AutoOrbitSettings>();
	
	// Public variables
	public SystemBody TargetBody { get; private set; }
	public AutoOrbitSettings CurrentOrbitSettings { get { return GetOrbitSettings(TargetBody); } }
	public float AutoOrbitProgress { get; private set; }
	public float CurrentOrbitHeight { get; private set; }
	public float CurrentOrbitSpeed { get; private set; }
	public bool InOrbitRange { get; private set; }
	public bool AutoOrbitting { get { return shipController.Phase == ShipController.ShipPhase.Orbitting; } }
	
	// ===============================================================
	// Monobehaviour Control Methods
	// ===============================================================
	
	public void Update () 
	{	
		// While the controller is in its orbitting phase nothing here updates, so progress and
		// readings keep their last values.
		if (AutoOrbitting)
        {
            return;
        }

        if (TargetBody == null || !InOrbitRange)
        {
            // Retargeting restarts the idle countdown.
            AutoOrbitProgress = 0f;

            TargetBody = GetBodiesInTargetRange().Best( b => Vector2.Distance(b.position, shipPhysics.interpolatedPosition) );
        }
		
		if (TargetBody != null)
		{
			CurrentOrbitHeight = CalculateOrbitHeight(TargetBody, shipPhysics.interpolatedPosition);
			
			var diffVector = (TargetBody.positionInterpolated - shipPhysics.interpolatedPosition).normalized;
			var orbitTangent = Math2D.Right(diffVector);
			// Relative velocity here is the body's velocity minus the ship's velocity.
			var targetVelocity = GravityUtils.GetBodyVelocity(TargetBody) - shipPhysics.velocity;

			var velocityDot = Mathf.Sign(Vector2.Dot(targetVelocity.normalized, orbitTangent));

		    // Speed is the length of that velocity's projection on the tangent, signed by whether
		    // it points along or against the tangent.
		    CurrentOrbitSpeed = Math2D.Project(targetVelocity, orbitTangent).magnitude * velocityDot;

		    InOrbitRange = IsInOrbitRange(TargetBody, CurrentOrbitHeight);

			if (InOrbitRange && AutoOrbitProgress >= 1f)
			{
				AutoOrbit(TargetBody);
			}
		}
	}
	
	public void LateUpdate () 
	{
		AutoOrbitProgress = Mathf.MoveTowards( 
			AutoOrbitProgress, 
			shipController.Idle ? 1f : 0f, 
			(1f / CurrentOrbitSettings.OrbitTime) * Time.deltaTime 
		);
	}
	
    public AutoOrbitSettings GetOrbitSettings(SystemBody body)
    {
		// A null body, or one without an override, gets the default settings.
		return (body != null && overrideOrbitSettings.ContainsKey(body)) ? overrideOrbitSettings[body] : defaultOrbitSettings;
    }
	
	public void AutoOrbit(SystemBody body)
	{
		TargetBody = body;
		InOrbitRange = true;
		// Height here uses the physics position, not the interpolated position that Update uses.
		CurrentOrbitHeight = CalculateOrbitHeight(body, shipPhysics.position);
		shipController.EnableAutoOrbit();

		BodyOrbitted(body);
	}

	public float CalculateOrbitHeight (SystemBody body, Vector2 position)
	{
		return Vector2.Distance(body.positionInterpolated, position) - body.radius;
	}
	
    public bool IsInOrbitRange (SystemBody body, Vector2 position)
    {
		return IsInOrbitRange(body, CalculateOrbitHeight(body, position));
    }
	
	
	public bool IsInOrbitRange (SystemBody body, float distanceFromSurface)
	{
		AutoOrbitSettings setting = GetOrbitSettings(body);
		if (!setting.AllowAutoOrbit) return false;
		
		// Both bounds are exclusive. Example: radius 10 with scaled bounds 0.1 and 1 accepts
		// heights strictly between 1 and 10.
		return distanceFromSurface < body.radius * setting.MaxOrbitRadius && distanceFromSurface > body.radius * setting.MinOrbitRadius;
	}
	
	public bool IsInTargetRange (SystemBody body, float distanceFromSurface)
	{
	    // With the default targetting radius of 1.5, a body of radius 10 can be targeted below a
	    // height of 15.
	    return distanceFromSurface < body.radius * GetOrbitSettings(body).TargettingRadius;
	}
	
	private IEnumerable<SystemBody> GetBodiesInTargetRange ()
	{
		return dependencies.solarSystem.bodies.Where(b => { 
            var setting = GetOrbitSettings(b);
			// A body is a candidate only if it allows orbit and its settings allow auto-orbit.
			return b.allowOrbit && setting.AllowAutoOrbit && IsInTargetRange(b, Vector2.Distance(b.position, shipPhysics.position) - b.radius);
		});
	}
	
	public void OverrideOrbitSettings (
	    SystemBody body, 
	    float? timeForOrbit = null, 
	    float? minOrbitRadius = null, 
	    float? maxOrbitRadius = null, 
	    float? targettingRadius = null, 
        float? scale = null,
	    bool? allowAutoOrbit = null
	) {
		// Any earlier override for the body is replaced outright, and omitted values come from the
		// defaults. The unscaled radii are used because the constructor stores raw radii that the
		// properties then scale again.
		overrideOrbitSettings[body] = 
		    new AutoOrbitSettings (
    	        timeForOrbit.HasValue ? timeForOrbit.Value : defaultOrbitSettings.OrbitTime,
                minOrbitRadius.HasValue ? minOrbitRadius.Value : defaultOrbitSettings.UnscaledMinOrbitRadius,
                maxOrbitRadius.HasValue ? maxOrbitRadius.Value : defaultOrbitSettings.UnscaledMaxOrbitRadius,
                targettingRadius.HasValue ? targettingRadius.Value : defaultOrbitSettings.TargettingRadius,
                scale.HasValue ? scale.Value : defaultOrbitSettings.Scale,
                allowAutoOrbit.HasValue ? allowAutoOrbit.Value : defaultOrbitSettings.AllowAutoOrbit
		    );
	}
	
	public void RemoveOverrideOrbitSettings (SystemBody body)
	{
		overrideOrbitSettings.Remove(body);
	}
}
