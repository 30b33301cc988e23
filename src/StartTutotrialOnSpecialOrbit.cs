/*
 * On enable, starts the inherited tutorial sequence one frame later, provided the current solar
 * system contains a body whose meta info is typed Planet with the Comet archetype. RunTutorial
 * then picks the first uncompleted tutorial id from the configured list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class StartTutotrialOnSpecialOrbit : TutorialStarter 
{
    /// <summary>
    /// True when any ring in the current solar system has RestrictOrbit off; false when there is no
    /// solar system instance or no such ring.
    /// </summary>
    private bool HasSpecialOrbitRing 
    {
        get
        {
            if ( Hub.SolarSystem.Instance != null )
            {
                List<SystemRingData> rings = new List<SystemRingData>(Hub.SolarSystem.Instance.data.GetAllRings());
                for ( int i = 0; i < rings.Count; ++i )
                {
                    if ( !rings[i].RestrictOrbit )
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }
    }
    
    /// <summary>
    /// Scans the system's bodies for one that is both type Planet and archetype Comet; false
    /// without a solar system instance.
    /// </summary>
    private bool HasComet
    {
        get
        {
            if ( Hub.SolarSystem.Instance != null )
            {
                SystemBody[] bodies = Hub.SolarSystem.Instance._bodies;
                for ( int i = 0; i < bodies.Length; ++i )
                {
                    if ( bodies[i].data.metaInfo.type == SystemBodyLibrary.Type.Planet && bodies[i].data.metaInfo.archType == SystemBodyLibrary.ArchType.Comet )
                    {
                        return true;
                    }
                }
            }
        
            return false;
        }
    }

    protected void OnEnable()
    {
        if ( HasComet )
        {
            StartCoroutine( "DelayedStart" );
        }
    }
    
    /// <summary>
    /// Waits one frame before handing off to RunTutorial.
    /// </summary>
    private IEnumerator DelayedStart()
    {
        yield return null;
        RunTutorial();
    }
}
