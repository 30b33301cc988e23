using System;
using UnityEngine;

/// <summary>
/// Runs one game in a solar system: spawns the system, the ship and, when exploring, the exit,
/// the pickups and the objectives. Reaching the exit finishes the game; a ship that dies or stays
/// out of bounds too long is lost and, when exploring, a new one is launched from the edge.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum Mode
    {
        Normal,
        MySolarSystem,
        Tutorial
    }

    /// <summary>
    /// Raised after a game is instantiated; its first handler announces the GameInstantiatedEvent.
    /// </summary>
    public Action GameInstantiated = () => GameEvents.Invoke(new GameInstantiatedEvent());
    public event Action ShipSpawned = () => { };
    public event Action GameFinished = () => { };

    [SerializeField]
    private FlightBounds flightBounds;
    [SerializeField]
    private PickupSpawner pickupSpawner;
    [SerializeField]
    private float shipStartSpeed = 10f;
    [SerializeField]
    private float outOfBoundsTime = 5f;
    [SerializeField]
    private float respawnDelay = 2f;

    public BasicSolarSystemData CurrentSolarSystem { get; private set; }
    public Mode CurrentMode { get; private set; }
    public PickupSpawner PickupSpawner { get { return pickupSpawner; } }
    public bool OutOfBounds { get; private set; }
    public Timer OutOfBoundsTimer { get; private set; }

    private void Awake()
    {
        OutOfBoundsTimer = new Timer(0f);
        Hub.Ship.Spawner.onShipSpawned += OnShipSpawned;
        // A game, new or shown again, is seen through the flight camera, whichever screen's camera had the game layer.
        GameInstantiated += () => Hub.Camera.GameLayer.CrossFade(Hierarchy.GetComponentWithTag<FlightCameraBehaviour>(), 0f);
        Hub.SolarSystem.Spawner.SolarSystemSpawned += OnSolarSystemSpawned;
    }

    public void InstantiateGame(BasicSolarSystemData solarSystem, Mode mode)
    {
        CurrentSolarSystem = solarSystem;
        CurrentMode = mode;
        OutOfBounds = false;
        CancelInvoke("Respawn");
        Hub.Ship.Objectives.Stop();

        Hub.SolarSystem.ExitSpawner.DestroyExit();
        Hub.SolarSystem.Spawner.SpawnSolarSystem(solarSystem.SystemData, solarSystem.OwnerId);
        Hub.Ship.Spawner.PickSpawnPoint();
        Hub.Ship.Spawner.SpawnShip(mode, shipStartSpeed);
        if (mode == Mode.Normal)
        {
            Hub.SolarSystem.ExitSpawner.SpawnExit();
            Hub.SolarSystem.ExitSpawner.SystemExitInstance.onExitActivated += OnExitActivated;
            pickupSpawner.SpawnPickups();
            Hub.Ship.Objectives.Run();
        }
        MissionTimeTracker missionTime = Hierarchy.GetComponentWithTag<MissionTimeTracker>("FlightTimeTracker");
        if (missionTime != null)
        {
            missionTime.ResetTimer();
        }
        GameInstantiated();
    }

    /// <summary>
    /// A system spawned by others (the tutorial flight, the black hole) takes the current one's place.
    /// </summary>
    private void OnSolarSystemSpawned(SolarSystemData data, string ownerId)
    {
        if (CurrentSolarSystem != null && data != CurrentSolarSystem.SystemData)
        {
            CurrentSolarSystem = null;
        }
    }

    private void OnShipSpawned()
    {
        Hub.Ship.Instance.shipHealth.ShipDestroyed += OnShipDestroyed;
        ShipSpawned();
    }

    /// <summary>
    /// Outside a journey, exploring goes on in a random system for the player's level.
    /// </summary>
    private void OnExitActivated()
    {
        Hub.Ship.Objectives.Stop();
        bool exploring = JourneyManager.currentJourney == null;
        Hub.SolarSystem.ExitSpawner.DestroyExit();
        Hub.Ship.Spawner.DestroyShip();
        GameFinished();
        if (exploring)
        {
            ExploreManager.Explore(null);
        }
    }

    private void OnShipDestroyed()
    {
        OutOfBounds = false;
        if (CurrentMode == Mode.Normal)
        {
            Invoke("Respawn", respawnDelay);
        }
    }

    /// <summary>
    /// A lost ship is launched again from the point it first started at in this system.
    /// </summary>
    private void Respawn()
    {
        if (Hub.SolarSystem.ExitSpawner.SystemExitInstance != null)
        {
            Hub.Ship.Spawner.SpawnShip(CurrentMode, shipStartSpeed);
        }
    }

    /// <summary>
    /// Out of bounds starts the countdown; coming back stops it, and running out of it loses the
    /// ship.
    /// </summary>
    private void Update()
    {
        ShipHandle ship = Hub.Ship.Instance;
        bool outOfBounds = ship != null && ship.shipObject != null && ship.shipObject.activeInHierarchy && flightBounds.IsOutOfBounds(ship);
        if (outOfBounds && !OutOfBounds)
        {
            OutOfBoundsTimer = new Timer(outOfBoundsTime);
        }
        OutOfBounds = outOfBounds;
        if (OutOfBounds && OutOfBoundsTimer.expired && CurrentMode == Mode.Normal)
        {
            Hub.Ship.Spawner.DestroyShip();
            OnShipDestroyed();
        }
    }
}
