/*
 * Places a single system exit, destroying any previous one, either at a given pose, at an override
 * transform, or at one of four generated points around the system. The generated points lie on the
 * ±x and ±z axes just outside the maximum solar system size. Each position's index matches its
 * rotation's index, which is how a randomly chosen position gets its facing back.
 */
using System;
using System.Collections.Generic;
using SLinq;
using UnityEngine;

public class SystemExitSpawner : MonoBehaviour 
{
	[SerializeField] private GameObject exitPrefab;
	[SerializeField] private float spawnOffset;
	
	public SystemExit SystemExitInstance { get; private set; }
	
	private List<Vector3> spawnPointPositions;
	private List<Vector3> spawnPointRotations;

    private void Init ()
	{
		float dist = GameSettings.MaxSolarSystemSize + spawnOffset;

        // Positions and rotations are parallel lists: index 0 is +z with yaw 0, 1 is +x with 90, 2
        // is -z with 180 and 3 is -x with 270.
        spawnPointPositions = new List<Vector3>
        {
            new Vector3(0, 0, dist),
            new Vector3(dist, 0, 0),
            new Vector3(0, 0, -dist),
            new Vector3(-dist, 0, 0)
        };
        spawnPointRotations = new List<Vector3>
        {
            Vector3.zero,
            new Vector3(0, 90, 0),
            new Vector3(0, 180, 0),
            new Vector3(0, 270, 0)
        };
    }

    public void SpawnExit(Vector3 position, Quaternion rotation)
    {
        // This overload does not call Init, since it needs no generated points.
        if (SystemExitInstance != null)
        {
            DestroyExit();
        }

        SystemExitInstance = SpawnExit(transform, position, rotation);
    }

    public void SpawnExit (Transform overrideExitLocation = null)
	{
    	if (spawnPointPositions == null)
    	{
    		Init();
    	}
    	
        if (SystemExitInstance != null)
        {
            DestroyExit();
        }
		
		if (overrideExitLocation != null)
		{
			SystemExitInstance = SpawnExit(transform, overrideExitLocation);
		}
		else
		{
		    // Only points more than 200 units from the ship's spawn point qualify. If none qualify,
		    // the index becomes -1 and the lookup fails.
		    var spawnPosition = spawnPointPositions.Where(
		        t => Vector3.Distance(Hub.Ship.Spawner.shipSpawnLocation, t) > 200).Random();
		    
			// IndexOf maps the chosen position back to its index so the matching rotation can be
			// fetched.
			SystemExitInstance = SpawnExit(transform, spawnPointPositions.IndexOf(spawnPosition));
        }
		
	}
    
    public void DestroyExit ()
    {
        if (SystemExitInstance == null) return;
        
        // Clearing the reference lets the next spawn skip destruction and lets EnableExit report
        // that no exit exists.
        Destroy(SystemExitInstance.gameObject);
        SystemExitInstance = null;
    }
    
    public void HideExit ()
    {
		if (SystemExitInstance != null)
		{
			// Hiding keeps the instance, so EnableExit can show it again.
			SystemExitInstance.gameObject.SetActive(false);
		}
	}
	
	public void EnableExit ()
	{
		if (SystemExitInstance == null)
        { 
			throw new Exception("Cant show exit: There is no exit present");
        }
		
		SystemExitInstance.gameObject.SetActive(true);
    }
   
	// Private
	private SystemExit SpawnExit (Transform parent, Transform location)
    {
        return SpawnExit(parent, location.position, location.rotation);
    }
	
	private SystemExit SpawnExit (Transform parent, int spawnIndex)
	{
		return SpawnExit(parent, spawnPointPositions[spawnIndex], Quaternion.Euler(spawnPointRotations[spawnIndex]));
    }
		
	private SystemExit SpawnExit (Transform parent, Vector3 position, Quaternion rotation)
	{
		GameObject exitObject = Instantiate(exitPrefab, position, rotation) as GameObject;
	    exitObject.transform.parent = parent;
		var systemExit = exitObject.GetComponent<SystemExit>();
		
		// The wormhole sound plays on every spawn, respawns included.
		UnitySingleton<AudioManager>.Instance.Blast(AudioManager.SoundEffectType.WORMHOLE);
		
	    return systemExit;
	}
}
