/*
 * Keeps two mission clocks that advance only while a ship object is active: local time at real
 * frame time, and earth time sped up by the square of the gravity at the ship's position.
 */
using System;
using Swizzle;
using UnityEngine;

public class MissionTimeTracker : MonoBehaviour
{

    private const float GRAVITY_TIME_SCALE = 2f;
    
    private bool timerRunning {
        get { return GetShipPosition() != null; }
    }
    
    public TimeSpan LocalTime { get; private set; }
    public TimeSpan EarthTime { get; private set; }
    
    public float GravityScale {
        get { 
            var gravity = GetCurrentGravity();
            // Example: a gravity magnitude of 2 gives 1 + 4/2 = 3, so earth time runs three times
            // as fast; zero gravity gives 1.
            return 1f + (gravity * gravity) / GRAVITY_TIME_SCALE;
        }
    }
    
    private float GetCurrentGravity()
    {
        // A missing or inactive solar system counts as zero gravity.
        if( Hub.SolarSystem.Instance == null || !Hub.SolarSystem.Instance.solarSystemObject.activeInHierarchy ) return 0f;
        
        Vector2? pos = GetShipPosition();
        if( pos == null ) return 0f;
        
        return Hub.SolarSystem.Instance.GetGravity((Vector2)pos, 1f).magnitude;
    }
    
    private Vector2? GetShipPosition()
    {
        // The normal ship is checked first, so it is used whenever it is active.
        if (Hub.Ship.Instance != null && Hub.Ship.Instance.shipObject != null && Hub.Ship.Instance.shipObject.activeInHierarchy)
        {
            return Hub.Ship.Instance.shipObject.transform.position.xz();
        }
        if (Hub.Ship.BlackholeShipInstance != null && Hub.Ship.BlackholeShipInstance.shipObject != null && Hub.Ship.BlackholeShipInstance.shipObject.activeInHierarchy)
        {
            return Hub.Ship.BlackholeShipInstance.shipObject.transform.position.xz();
        }
        
        return null;
    }
    
    public void ResetTimer()
    {
        LocalTime = new TimeSpan();
        EarthTime = new TimeSpan();
    }
    
    private void Update()
    {
        if( timerRunning )
        {
            // deltaTime is added on each frame the timer runs; ResetTimer zeroes both clocks.
            LocalTime = TimeSpan.FromSeconds(LocalTime.TotalSeconds + Time.deltaTime);
            EarthTime = TimeSpan.FromSeconds(EarthTime.TotalSeconds + GravityScale * Time.deltaTime);
        }
    }
}
