using UnityEngine;

/// <summary>
/// Static hubs shared by the whole game, created when the class is first used; scene components are
/// found by tag on first read and kept while they live.
/// </summary>
public class Hub {
    public static CameraHub Camera = new CameraHub();
    public static GameHub Game = new GameHub();
    public static ShipHub Ship = new ShipHub();
    public static ResourcesHub Resources = new ResourcesHub();
    public static SolarSystemHub SolarSystem = new SolarSystemHub();
    public static NavigationHub Navigation = new NavigationHub();
    private static InputManager input;
    private static ZoomEvents zoomEvents;
    private static TutorialManager tutorialManager;
    private static FlightTutorialSceneManager flightTutorialSceneManager;


    public static InputManager Input {
        get {
            return input != null ? input : (input = Hierarchy.GetComponentWithTag<InputManager>());
        }
    }

    public static ZoomEvents ZoomEvents {
        get {
            return zoomEvents != null ? zoomEvents : (zoomEvents = Hierarchy.GetComponentWithTag<ZoomEvents>());
        }
    }

    public static TutorialManager TutorialManager {
        get {
            return tutorialManager != null ? tutorialManager : (tutorialManager = Hierarchy.GetComponentWithTag<TutorialManager>());
        }
    }

    public static FlightTutorialSceneManager FlightTutorialSceneManager {
        get {
            return flightTutorialSceneManager != null ? flightTutorialSceneManager : (flightTutorialSceneManager = Hierarchy.GetComponentWithTag<FlightTutorialSceneManager>());
        }
    }
}
