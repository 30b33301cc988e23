/*
 * Builds and tears down the flight tutorial's scene: the solar system, the system exit, the ship,
 * a directional light and the camera. Chapters call RequestScene, which reuses whatever is still
 * alive and respawns only what is missing, inactive or explicitly forced. SpawnSolarSystem records
 * the layout it built in currentSceneType, so a later request can tell whether a forced layout
 * differs. StartObjective keeps a list of running objectives, and Cleanup force-finishes them when
 * the tutorial completes. hasRequestedScene makes sure Cleanup only tears down the system, exit
 * and ship if a scene was actually requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlightTutorialSceneManager : MonoBehaviour
{
    /// <summary>
    /// Describes where and how the ship appears; RequestScene also uses it to set which inputs are
    /// allowed.
    /// </summary>
    public struct ShipSpawnData
    {
        public Vector2 position;
        public Vector2 forward;
        public float startSpeed;
        /// <summary>
        /// When true, the ship is respawned even if a live, active ship already exists.
        /// </summary>
        public bool forceRespawn;
        public bool allowPlanetTap;
        /// <summary>
        /// Stored negated, so a zero-initialised struct leaves drag input allowed, while
        /// allowPlanetTap defaults to disallowed.
        /// </summary>
        public bool disallowDragInput;

        /// <summary>
        /// Use this rather than new ShipSpawnData(), whose forward of zero would give LookRotation
        /// no direction; startSpeed stays 0.
        /// </summary>
        public static ShipSpawnData Default() => new ShipSpawnData() { position = Vector2.zero, forward = Vector2.right };

    }

    public struct SceneSettings
    {
        public Vector2 lightDirection;
        public float lightIntensity;

        /// <summary>
        /// Null means the existing system is kept if one is alive, and an Empty layout is built if
        /// one has to be spawned.
        /// </summary>
        public SceneType? forceSceneType;
        public bool spawnPickups;

        /// <summary>
        /// The Vector2 is assigned to transform.forward, so (0,-1) becomes (0,-1,0) and the light
        /// points straight down; a plain new SceneSettings() would give intensity 0.
        /// </summary>
        public static SceneSettings Default() => new SceneSettings() { lightDirection = -Vector2.up, lightIntensity = 0.5f };
    }

    public enum SceneType
    {
        Empty,
        Sun,
        OnePlanet
    }

    private FlightCameraBehaviour _flightCameraBehaviour;
    private FlightInput _flightInput;
    private List<ObjectiveBase> _activeObjectives = new List<ObjectiveBase>();

    /// <summary>
    /// Looked up once by tag on first access and cached after that.
    /// </summary>
    public FlightCameraBehaviour FlightCameraBehaviour => _flightCameraBehaviour ?? (_flightCameraBehaviour = Hierarchy.GetComponentWithTag<FlightCameraBehaviour>("TutorialFlightCameraBehaviour"));
    private FlightInput FlightInput => _flightInput ?? (_flightInput = Hierarchy.GetComponentWithTag<FlightInput>());
    public IEnumerable<ObjectiveBase> ActiveObjectives => _activeObjectives;

    private Transform shipSpawnPoint;
    private Light tutorialLight;
    private SceneType currentSceneType;
    private bool hasRequestedScene;

    private void Start()
    {
        Hub.TutorialManager.TutorialCompleted += OnTutorialCompleted;
    }

    private void OnDestroy()
    {
        Hub.TutorialManager.TutorialCompleted -= OnTutorialCompleted;
    }

    private void OnTutorialCompleted()
    {
        Cleanup();
    }

    /// <summary>
    /// Adds the objective before Init and before the event fires, so ActiveObjectives already
    /// contains it when listeners react; the handler removes it again once it reports finished.
    /// </summary>
    public void StartObjective(ObjectiveBase objective, SystemBody[] bodies = null)
    {
        _activeObjectives.Add(objective);

        objective.Init(bodies);
        GameEvents.Invoke<ObjectiveReceivedEvent>(new ObjectiveReceivedEvent(objective));

        objective.FinishedCallback += (ObjectiveBase finishedObjective, bool success) =>
        {
            Debug.Log("OBJECTIVE SCENE MANAGER COMPELTE1!!");
            _activeObjectives.Remove(finishedObjective);
        };
    }

    public void RequestScene() => RequestScene(ShipSpawnData.Default());

    public void RequestScene(ShipSpawnData shipSpawnData, bool spawnExit = false) => RequestScene(shipSpawnData, SceneSettings.Default(), spawnExit);

    public void RequestScene(ShipSpawnData shipSpawnData, SceneSettings sceneSettings, bool spawnExit = false)
    {
        // Respawns the system when it is absent or inactive, or when the forced type differs from
        // the one last built; e.g. currentSceneType Sun with forceSceneType OnePlanet rebuilds,
        // while a null forceSceneType keeps any live system.
        if (Hub.SolarSystem.Instance == null || Hub.SolarSystem.Instance.solarSystemObject == null || Hub.SolarSystem.Instance.solarSystemObject.activeInHierarchy == false || (sceneSettings.forceSceneType != null && sceneSettings.forceSceneType.Value != currentSceneType))
            SpawnSolarSystem(sceneSettings);

        // Leaves the exit in the state the request asks for: spawned at z 550 if needed, or
        // removed if present and not wanted.
        if (spawnExit && Hub.SolarSystem.ExitSpawner.SystemExitInstance == null)
            Hub.SolarSystem.ExitSpawner.SpawnExit(new Vector3(0, 0, 550), Quaternion.identity);
        else if (!spawnExit && Hub.SolarSystem.ExitSpawner.SystemExitInstance != null)
            Hub.SolarSystem.ExitSpawner.DestroyExit();

        // A single spawn-point object is created lazily and reused across requests; Cleanup
        // destroys it.
        if (shipSpawnPoint == null)
            shipSpawnPoint = new GameObject("TutorialSpawnPoint").transform;

        shipSpawnPoint.transform.position = shipSpawnData.position.x0y();
        shipSpawnPoint.transform.rotation = Quaternion.LookRotation(shipSpawnData.forward.x0y());

        // The spawn point is handed over before the SpawnShip call below, so a respawn uses the
        // position and facing just set.
        Hub.Ship.Spawner.PickSpawnPoint(shipSpawnPoint.transform);

        FlightInput.AllowPlanetTap = shipSpawnData.allowPlanetTap;
        FlightInput.AllowDragInput = !shipSpawnData.disallowDragInput;

        var ship = Hub.Ship.Instance;
        // An existing active ship is kept in place unless forceRespawn is set; only a respawn
        // triggers the fade.
        if (ship == null || ship.shipObject == null || ship.shipObject.activeInHierarchy == false || shipSpawnData.forceRespawn)
        {
            Hub.Ship.Spawner.SpawnShip(GameManager.Mode.Tutorial, shipSpawnData.startSpeed);
            StartCoroutine(FadeInOut());
        }

        Hub.Camera.GameLayer.CrossFade(FlightCameraBehaviour, 0);
        // Marks that Cleanup must tear down the system, exit and ship and restore the input flags.
        hasRequestedScene = true;
    }

    /// <summary>
    /// Covers a respawn by going to black and then back to clear; each step yields on the fader's
    /// result before the next one starts.
    /// </summary>
    private IEnumerator FadeInOut()
    {
        yield return NGUIFader.FadeColor(Color.black, 0.0f, true, true);
        yield return NGUIFader.FadeColor(Color.clear, 0.75f, true, true);
    }

    private void SpawnSolarSystem(SceneSettings settings)
    {
        // The light is created once and then only re-aimed and re-dimmed; a directional light
        // ignores its position and uses only its rotation.
        if (tutorialLight == null)
        {
            var lightObj = new GameObject("TutorialLight");
            lightObj.transform.position = new Vector3(0, 15, 0);

            tutorialLight = lightObj.AddComponent<Light>();
            tutorialLight.type = LightType.Directional;
        }

        tutorialLight.intensity = settings.lightIntensity;
        tutorialLight.transform.forward = settings.lightDirection;

        SolarSystemData data;

        // The enum value is mapped to a hard-coded layout: Empty has no bodies, Sun has only the
        // centre body, and OnePlanet has the sun plus one body on each of two rings, at radius 225
        // and 360.
        var sceneType = settings.forceSceneType ?? SceneType.Empty;
        switch (sceneType)
        {
            case SceneType.OnePlanet:
                data = new SolarSystemData()
                {
                    CenterBody = new SystemBodyData()
                    {
                        metaInfoId = "lvl1_sun",
                        rings = new SystemRingData[]
                        {
                            new SystemRingData()
                            {
                                Bodies = new SystemBodyData[]{new SystemBodyData() { metaInfoId = "RockPlanet_V1",  startProgressOnRing = -0.6f } },
                                Radius = 225f
                            },
                            new SystemRingData()
                            {
                                Bodies = new SystemBodyData[]{new SystemBodyData() { metaInfoId = "TerraPlanet_V1", startProgressOnRing = 0.27f } },
                                Radius = 360f
                            }
                        }
                    },
                };
                break;
            case SceneType.Sun:
                data = new SolarSystemData()
                {
                    CenterBody = new SystemBodyData()
                    {
                        metaInfoId = "lvl1_sun"
                    }
                };
                break;
            case SceneType.Empty:
            default:
                data = new SolarSystemData();
                break;
        }

        // Remembered so RequestScene can compare it against a later forceSceneType.
        currentSceneType = sceneType;

        Hub.SolarSystem.Spawner.SpawnSolarSystem(data, string.Empty);

        if (settings.spawnPickups)
            Hub.Game.GameManager.PickupSpawner.SpawnPickups();
    }

    private void Cleanup()
    {
        if (shipSpawnPoint != null)
            Destroy(shipSpawnPoint.gameObject);

        if (tutorialLight != null)
            Destroy(tutorialLight.gameObject);

        // The handler added in StartObjective removes each objective from the list as it is
        // reported finished, so walking from the end keeps the remaining indices valid.
        for(int i = _activeObjectives.Count - 1; i >= 0; i--)
        {
            var objective = _activeObjectives[i];
            objective.Cleanup();
            // Each remaining objective is reported as failed (success false).
            objective.FinishedCallback(objective, false);
        }

        if (hasRequestedScene)
        {
            Hub.SolarSystem.Spawner.DestroySolarSystem();
            Hub.SolarSystem.ExitSpawner.DestroyExit();
            Hub.Ship.Spawner.DestroyShip();

            FlightInput.AllowPlanetTap = true;
            FlightInput.AllowDragInput = true;
            hasRequestedScene = false;    
        }
    }
}
