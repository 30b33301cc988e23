/*
 * Adds up the path length a transform travels, scaled by 0.15 per unit, by sampling its position
 * once per LateUpdate; the flight variant first points the target at whichever ship object exists.
 */
using UnityEngine;

public class DistanceTracker : MonoBehaviour
{
    private const float DISTANCE_MULT = 0.15f;

    private Transform target;
    private Vector3 lastSample = Vector3.zero;
    
    public float Distance { get; set; }
    
    public Transform Target
    {
        get { return target; }
        set
        {
            // Assigning the same transform returns early, so reassigning it every frame does not
            // reset the sample.
            if( target == value ) return;
            
            target = value;
            if( target != null )
            {
                // Resampling on a new target keeps the jump between two objects' positions out of
                // Distance.
                lastSample = Sample();
            }
        }
    }
    
    protected void LateUpdate()
    {
        if( target != null )
        {
            Vector3 pos = Sample();
            
            // Example: moving 10 units in one frame adds 1.5.
            this.Distance += (pos - lastSample).magnitude * DISTANCE_MULT;
            
            lastSample = pos;
        }
    }
    
    private Vector3 Sample()
    {
        return Target.position;
    }
}

public class FlightDistanceTracker : DistanceTracker
{
    protected void LateUpdate()
    {
        if (Hub.Ship.Instance != null && Hub.Ship.Instance.shipObject != null)
        {
            Target = Hub.Ship.Instance.shipObject.transform;
        }
        // This is checked after the normal ship, so the blackhole ship wins when both exist.
        if (Hub.Ship.BlackholeShipInstance != null && Hub.Ship.BlackholeShipInstance.shipObject != null)
        {
            Target = Hub.Ship.BlackholeShipInstance.shipObject.transform;
        }

        base.LateUpdate();
    }
}
