/*
 * Creates, hides, shows and destroys the single player ship, placing it at a chosen spawn point
 * and exposing its components through a ShipHandle. Spawn points are made lazily: two points just
 * outside the maximum solar system size, on the negative and positive x axis, each turned to face
 * the origin. One of them is picked at random unless an override is given. The chosen point stays
 * in use across spawns until another is picked.
 */
using System;
using System.Collections.Generic;
using SLinq;
using Swizzle;
using UnityEngine;

public class ShipSpawner : MonoBehaviour {

	public event Action onShipSpawned = () => {};
	public event Action onShipDestroyed = () => {};
	public event Action onHideShip = () => {};
    public event Action onShowShip = () => {};
	
	[SerializeField] private GameObject shipPrefab;
	[SerializeField] private float spawnOffset;
	
	private List<Transform> spawnPoints;
	private Transform spawnPoint;
	
	public ShipHandle ShipInstance { get; private set; }
	public GameManager.Mode CurrentShipMode { get; private set; }
	public Vector3 shipSpawnLocation { get { return spawnPoint == null ? Vector3.zero : spawnPoint.position; }}
	
	private void Init ()
	{
		spawnPoints = new List<Transform>();

		var maxSize = GameSettings.MaxSolarSystemSize;
		
        var leftPoint = new GameObject("Left").transform;
        leftPoint.parent = transform;
        leftPoint.Reset();
        // Example: a max size of 100 and an offset of 20 put this point at x = -120; the 90° yaw
        // turns its forward toward +x, the centre.
        leftPoint.position = new Vector3((-maxSize + -spawnOffset), 0f, 0f);

        leftPoint.Rotate(Vector3.up, 90);

        spawnPoints.Add(leftPoint);

        var rightPoint = new GameObject("Right").transform;
        rightPoint.parent = transform;
        rightPoint.Reset();
        rightPoint.position = new Vector3(maxSize + spawnOffset, 0f, 0f);

        // A 270° yaw turns this point toward -x, back at the centre.
        rightPoint.Rotate(Vector3.up, 270);

        spawnPoints.Add(rightPoint);
    }

    public void PickSpawnPoint()
    {
        if (spawnPoints == null)
        {
            Init();
        }

        spawnPoint = spawnPoints.Random();
    }

    public void PickSpawnPoint(Transform overrideSpawnPoint)
    {
        // An override skips Init, so the generated points need not exist.
        spawnPoint = overrideSpawnPoint;
    }
	
	public void CreateOrEnableShip (GameManager.Mode mode = GameManager.Mode.Normal)
	{
		// A change of mode forces a fresh spawn because the spawned ship's components depend on
		// the mode.
		if (ShipInstance == null || CurrentShipMode != mode)
		{
			SpawnShip( mode, 0 );
		}
		else
		{
			EnableShip();
		}
	}
	
	public void HideShip ()
	{
        if (ShipInstance != null && ShipInstance.shipObject != null)
        {
        	ShipInstance.shipObject.SetActive(false);
            onHideShip();
        }
	}
	
	public void DestroyShip ()
	{
	    if (ShipInstance != null)
		{
			GameObject.Destroy(ShipInstance.shipObject);
			ShipInstance = null;
			onShipDestroyed();
		}
	}
	
	public void EnableShip ()
	{
		if (ShipInstance == null)
        {
			// Enabling needs an existing instance; call SpawnShip or CreateOrEnableShip first.
			throw new System.Exception("Cant show ship: There is no ship-instance present");
        }
		
		ShipInstance.shipObject.SetActive(true);
        onShowShip();
	}
	
	
	public void SpawnShip(GameManager.Mode mode = GameManager.Mode.Normal, float beginSpeed = 0)
	{
		// Only one ship exists at a time; the old one is destroyed, and onShipDestroyed fires,
		// before the new one is built.
		if (ShipInstance != null)
		{
			DestroyShip();
		}
        if (spawnPoint == null)
        {
            PickSpawnPoint();
        }

        GameObject shipObject = Instantiate(
            shipPrefab, 
            spawnPoint.position, 
            Quaternion.LookRotation(spawnPoint.forward)
        ) as GameObject;
        
        var shipPhysics = shipObject.GetComponent<ShipPhysics>();
        var shipHealth = shipObject.GetComponent<ShipHealth>();
        var shipEngine = shipObject.GetComponent<ShipEngine>();
        var shipController = shipObject.GetComponent<ShipController>();
		var shipPower = shipObject.GetComponent<ShipPower>();
        var shipConfiguration = shipObject.GetComponent<ShipConfiguration>();
        var shipNavigation = shipObject.GetComponent<ShipNavigation>();
        var shipCargo = shipObject.GetComponent<ShipCargo>();
        var shipOrbitting = shipObject.GetComponent<ShipOrbitting>();
        
        var resourceCollector = shipObject.GetComponentInChildren<ResourceCollector>(true);

        if (mode == GameManager.Mode.MySolarSystem)
        {
            // In MySolarSystem mode the ship loses its power component.
            Destroy(shipPower);
        }

        shipObject.transform.parent = transform;
        
        // beginSpeed is applied along the spawn direction flattened to the xz plane; the default
        // of 0 gives no push.
        shipPhysics.ApplyForceOnce(spawnPoint.forward.xz().normalized * beginSpeed);
		
		ShipInstance = new ShipHandle(
            shipObject, 
            shipPhysics, 
            shipHealth, 
            shipEngine, 
            shipController, 
            shipPower, 
            shipConfiguration, 
            shipNavigation, 
            shipCargo, 
            shipOrbitting, 
            resourceCollector
        );
		
        // The mode is recorded so CreateOrEnableShip can tell whether the existing ship still fits
        // the requested mode.
        CurrentShipMode = mode;

        onShipSpawned();
	}
}
