/*
 * Tutorial chapters that each ask FlightTutorialSceneManager for a scene, then start two
 * coroutines. One keeps a screen-space marker sprite over a target, and the other polls ship and
 * game state each frame until it calls CompleteTutorial or FailTutorial. Each marker loop runs for
 * as long as spriteMarker is non-null, so the DestroyImmediate in Cleanup is what ends it. A
 * respawn is forced whenever the current ship could not carry on the chapter: it is missing, out
 * of power, out of bounds, or, for the orbit chapters, out of orbit range. The orbit chapters then
 * place the respawned ship by hand on a circular path around a body.
 */
using System;
using UnityEngine;
using System.Collections;
using SLinq;
using SLinq.Operations;

/// <summary>
/// Spawns the ship at (0, 250) facing up and succeeds once the system exit reports activation; it
/// fails if the ship is lost, out of power or out of bounds.
/// </summary>
public class TutorialGameplayFlyThroughExit : TutorialChapterBase
{
    private const float START_SPEED = 15.0f;
    private bool exitActivated = false;
    private Transform spriteMarker;

    private readonly Vector2 shipSpawnLocation = new Vector2(0, 250);
    public override void StartTutorial()
    {
        base.StartTutorial();
        var ship = Hub.Ship.Instance;
        // The null checks come first and short-circuit, so shipPower is only read on an existing
        // ship.
        var forceRespawn = ship == null || ship.shipObject == null || ship.shipPower.OutOfPower || Hub.Game.GameManager.OutOfBounds;

        Hub.FlightTutorialSceneManager.RequestScene(new FlightTutorialSceneManager.ShipSpawnData()
        {
            position = shipSpawnLocation,
            forward = Vector2.up,
            startSpeed = START_SPEED,
            allowPlanetTap = true,
            forceRespawn = forceRespawn,

        }, spawnExit: true);

        // The exit must exist at this point, which the spawnExit: true request guarantees by
        // spawning it when it is absent.
        Hub.SolarSystem.ExitSpawner.SystemExitInstance.onExitActivated += () => { exitActivated = true; };

        Coroutines.Run(ManageMarker());
        Coroutines.Run(RunTutorial());
    }

    private IEnumerator ManageMarker()
    {
        spriteMarker = new GameObject("WormholeMarker").transform;
        spriteMarker.gameObject.AddComponent<TransformLookup>();

        // Ends when Cleanup destroys the marker, because a destroyed Unity object compares equal
        // to null.
        while (spriteMarker != null)
        {
            // The marker sits 30 units past the exit along world forward.
            var markerWorldPos = Hub.SolarSystem.ExitSpawner.SystemExitInstance.position.x0y() + Vector3.forward * 30;
            var markerScreenPos = Camera.main.WorldToScreenPoint(markerWorldPos).xy();

            // Clamping keeps the marker on screen with a 13% margin; on a 1920-wide screen the
            // margin is 249.6, so x is held within [249.6, 1670.4].
            var screenMargin = new Vector2(Screen.width * 0.13f, Screen.height * 0.13f);
            var clampedScreenPos = new Vector2(
                Mathf.Clamp(markerScreenPos.x, screenMargin.x, Screen.width - screenMargin.x),
                Mathf.Clamp(markerScreenPos.y, screenMargin.y, Screen.height - screenMargin.y));

            spriteMarker.position = Canvas.ScreenPosToCanvasPos(clampedScreenPos);

            yield return null;
        }
    }

    private IEnumerator RunTutorial()
    {
        while (Running)
        {
            // Yields first, so the first check happens on the next frame, once the scene request
            // has taken effect.
            yield return null;

            // Checked before the failure tests, so if the exit is activated on the same frame the
            // ship is lost, the chapter counts as passed.
            if (exitActivated)
            {
                CompleteTutorial();
                break;
            }

            if (Hub.Ship.Instance == null || Hub.Ship.Instance.shipObject == null || Hub.Ship.Instance.shipPower.OutOfPower)
            {
                FailTutorial();
                break;
            }

            if (Hub.Game.GameManager.OutOfBounds)
            {
                FailTutorial();
                break;
            }
        }
    }

    protected override void Cleanup()
    {
        base.Cleanup();

        if (spriteMarker != null)
            GameObject.DestroyImmediate(spriteMarker.gameObject);
    }
}

/// <summary>
/// Succeeds once the ship comes within 250 units of the exit; subclasses supply the marker position
/// through markerWorldPosition.
/// </summary>
public class TutorialGameplayFlyToExit : TutorialChapterBase
{
    private const float START_SPEED = 15.0f;
    private const float MIN_DIST_FOR_SUCCES = 250;
    private bool exitActivated = false;
    private Transform spriteMarker;

    /// <summary>
    /// The marker's target, read every frame; it stays at the origin unless a subclass sets it.
    /// </summary>
    protected Vector3 markerWorldPosition;

    public override void StartTutorial()
    {
        base.StartTutorial();

        var ship = Hub.Ship.Instance;
        var forceRespawn = ship == null || ship.shipObject == null || ship.shipPower.OutOfPower || Hub.Game.GameManager.OutOfBounds;

        // No position is set, so the ship spawns at the origin; the second argument is spawnExit.
        Hub.FlightTutorialSceneManager.RequestScene(new FlightTutorialSceneManager.ShipSpawnData()
        {
            forward = Vector2.up,
            startSpeed = START_SPEED,
            allowPlanetTap = true,
            forceRespawn = forceRespawn
        }, true);

        Coroutines.Run(ManageMarker());
        Coroutines.Run(RunTutorial());
    }

    private IEnumerator ManageMarker()
    {
        spriteMarker = new GameObject("WormholeMarker").transform;
        spriteMarker.gameObject.AddComponent<TransformLookup>();

        while (spriteMarker != null)
        {
            var markerScreenPos = Camera.main.WorldToScreenPoint(markerWorldPosition).xy();

            var screenMargin = new Vector2(Screen.width * 0.13f, Screen.height * 0.13f);
            var clampedScreenPos = new Vector2(
                Mathf.Clamp(markerScreenPos.x, screenMargin.x, Screen.width - screenMargin.x),
                Mathf.Clamp(markerScreenPos.y, screenMargin.y, Screen.height - screenMargin.y));

            spriteMarker.position = Canvas.ScreenPosToCanvasPos(clampedScreenPos);
            yield return null;
        }
    }

    private IEnumerator RunTutorial()
    {
        while (Running)
        {
            yield return null;
            // Ship loss is checked before the distance test, because that test reads the ship's
            // physics.
            if (Hub.Ship.Instance == null || Hub.Ship.Instance.shipObject == null || Hub.Ship.Instance.shipPower.OutOfPower)
            {
                FailTutorial();
                break;
            }

            // Measured in 2D between the exit and the ship position; e.g. a ship at (0, 300) with
            // the exit at (0, 550) is 250 away and does not pass, since the test is strictly less
            // than 250.
            if (Vector2.Distance(Hub.SolarSystem.ExitSpawner.SystemExitInstance.position, Hub.Ship.Instance.shipPhysics.position) < MIN_DIST_FOR_SUCCES)
            {
                CompleteTutorial();
                break;
            }

            if (Hub.Game.GameManager.OutOfBounds)
            {
                FailTutorial();
                break;
            }
        }
    }

    protected override void Cleanup()
    {
        base.Cleanup();
        
        if (spriteMarker != null)
            GameObject.DestroyImmediate(spriteMarker.gameObject);
    }
}

/// <summary>
/// Same goal as the base chapter, but a respawned ship starts in orbit around the first planet-type
/// body.
/// </summary>
public class TutorialGameplayFlyToExitFromPlanet : TutorialGameplayFlyToExit
{
    private const float ORBIT_HEIGHT = 0.6f;

    public override void StartTutorial()
    {
        var ship = Hub.Ship.Instance;
        var forceRespawn = ship == null || ship.shipObject == null || Hub.Game.GameManager.OutOfBounds || ship.shipPower.OutOfPower;

        // This request runs before base.StartTutorial issues its own, so forceRespawn is decided
        // here, and the later request then normally finds a live ship and keeps it.
        Hub.FlightTutorialSceneManager.RequestScene(new FlightTutorialSceneManager.ShipSpawnData()
        {
            position = Vector2.zero,
            forward = Vector2.right,
            allowPlanetTap = true,
            forceRespawn = forceRespawn

        }, spawnExit: true);

        // Set before base.StartTutorial starts the marker coroutine that reads it.
        markerWorldPosition = new Vector3(25.0f, 0, 280.0f);

        base.StartTutorial();

        // Only a freshly spawned ship is moved into orbit; a ship kept from the previous chapter
        // stays where it is.
        if (forceRespawn)
            PlaceShipInOrbit();
    }

    private void PlaceShipInOrbit()
    {
        var ship = Hub.Ship.Instance;
        var targetBody = Hub.SolarSystem.Instance.bodies.Where(b => b.data.metaInfo.type == SystemBodyLibrary.Type.Planet).First();
        // Places the ship to the left of the planet at 1.6 radii from its centre; for radius 50
        // that is 80 units left, or 30 above the surface.
        var position = targetBody.position - Vector2.right * (targetBody.radius + targetBody.radius * ORBIT_HEIGHT);

        ship.shipPhysics.Translate(position - ship.shipPhysics.position);
        // The push is straight up and at right angles to the offset from the planet, and its speed
        // comes from the orbit height, so the ship moves tangentially.
        ship.shipPhysics.ApplyForceOnce(Vector2.up * GravityUtils.CaluculateSpeedForOrbit(targetBody, targetBody.radius * ORBIT_HEIGHT));
        ship.shipOrbitting.AutoOrbit(targetBody);

        Hub.FlightTutorialSceneManager.FlightCameraBehaviour.ResetCamera();
    }
}

/// <summary>
/// The ship starts orbiting the first body and must get into orbit range of the second within a
/// 10-second window outside any orbit range.
/// </summary>
public class TutorialGameplayFlyToPlanetFromOrbit : TutorialChapterBase
{
    private const float ORBIT_HEIGHT = 0.6f;
    private const float OUT_OF_ORBIT_TIMEOUT = 10;
    private Transform spriteMarker;
    private SystemBody targetBody;

    public override void StartTutorial()
    {
        base.StartTutorial();

        var ship = Hub.Ship.Instance;
        // Being out of orbit range also forces a respawn, because the chapter needs the ship to
        // start in orbit.
        var forceRespawn = ship == null || ship.shipObject == null || ship.shipPower.OutOfPower || ship.shipOrbitting.InOrbitRange == false;

        Hub.FlightTutorialSceneManager.RequestScene(new FlightTutorialSceneManager.ShipSpawnData()
        {
            position = Vector2.zero,
            forward = Vector2.right,
            forceRespawn = forceRespawn,
            allowPlanetTap = true
        });

        if (forceRespawn)
            PlaceShipInOrbit();

        // The target is the second body in the system's list, and the first body is the one the
        // ship starts around.
        targetBody = Hub.SolarSystem.Instance.bodies.Skip(1).First();
        // Auto-orbit is turned off for the first body so the ship does not stay locked onto it;
        // Cleanup removes this override.
        Hub.Ship.Instance.shipOrbitting.OverrideOrbitSettings(Hub.SolarSystem.Instance.bodies.First(), allowAutoOrbit: false);

        Coroutines.Run(ManageMarker());
        Coroutines.Run(RunTutorial());
    }

    private IEnumerator ManageMarker()
    {
        spriteMarker = new GameObject("TargetBodyMarker").transform;
        spriteMarker.gameObject.AddComponent<TransformLookup>();

        while (spriteMarker != null)
        {
            // Placed two radii past the target along world forward; unlike the exit marker it is
            // not clamped, so it can leave the screen.
            var markerWorldPos = targetBody.positionInterpolated.x0y() + Vector3.forward * targetBody.radius * 2f;
            var markerScreenPos = Camera.main.WorldToScreenPoint(markerWorldPos).xy();
            spriteMarker.position = Canvas.ScreenPosToCanvasPos(markerScreenPos);

            yield return null;
        }
    }

    private IEnumerator RunTutorial()
    {
        var outOfOrbitTimer = new Timer(OUT_OF_ORBIT_TIMEOUT);

        while (Running)
        {
            yield return null;

            var ship = Hub.Ship.Instance;
            // Reaching orbit range of the target completes the chapter, while orbit range of any
            // other body only restarts the timeout.
            if (ship != null && ship.shipOrbitting.InOrbitRange)
            {
                if (ship.shipOrbitting.TargetBody == targetBody)
                {
                    CompleteTutorial();
                    break;
                }

                // Replacing the timer on each in-range frame means it only measures time since the
                // ship was last in some body's orbit range.
                outOfOrbitTimer = new Timer(OUT_OF_ORBIT_TIMEOUT);
            }

            if (ship == null || ship.shipObject == null)
            {
                // Waits three seconds after the ship is lost before failing.
                yield return new WaitForSeconds(3);

                FailTutorial();
                break;
            }

            if (!outOfOrbitTimer)
            {
                FailTutorial();
                break;
            }

            if (Hub.Game.GameManager.OutOfBounds)
            {
                FailTutorial();
                break;
            }
        }
    }

    private void PlaceShipInOrbit()
    {
        var ship = Hub.Ship.Instance;
        var orbitedBody = Hub.SolarSystem.Instance.bodies.First();
        // Mirror of the placement in TutorialGameplayFlyToExitFromPlanet: the ship goes to the
        // right of the body at 1.6 radii and is pushed upward.
        var position = orbitedBody.position + Vector2.right * (orbitedBody.radius + orbitedBody.radius * ORBIT_HEIGHT);

        ship.shipPhysics.Translate(position - ship.shipPhysics.position);
        ship.shipPhysics.ApplyForceOnce(Vector2.up * GravityUtils.CaluculateSpeedForOrbit(orbitedBody, orbitedBody.radius * ORBIT_HEIGHT));
        ship.shipOrbitting.AutoOrbit(orbitedBody);

        Hub.FlightTutorialSceneManager.FlightCameraBehaviour.ResetCamera();
    }

    protected override void Cleanup()
    {
        base.Cleanup();

        // Undoes the override set in StartTutorial if the ship is still there.
        if (Hub.Ship.Instance != null)
            Hub.Ship.Instance.shipOrbitting.RemoveOverrideOrbitSettings(Hub.SolarSystem.Instance.bodies.First());

        if (spriteMarker != null)
            GameObject.DestroyImmediate(spriteMarker.gameObject);
    }
}

/// <summary>
/// Starts the ship on a path around the first body without engaging auto-orbit; it succeeds once
/// the ship is auto-orbiting and fails if it leaves orbit range or is lost.
/// </summary>
public class TutorialGameplayGetIntoAutoOrbit : TutorialChapterBase
{
    private const float ORBIT_HEIGHT = 0.6f;
    private Transform spriteMarker;
    private SystemBody body;

    public override void StartTutorial()
    {
        base.StartTutorial();

        var ship = Hub.Ship.Instance;
        var forceRespawn = ship == null || ship.shipObject == null || ship.shipPower.OutOfPower || ship.shipOrbitting.InOrbitRange == false;

        // allowPlanetTap is left unset and so stays false, disabling planet taps for this chapter.
        Hub.FlightTutorialSceneManager.RequestScene(new FlightTutorialSceneManager.ShipSpawnData()
        {
            position = Vector2.zero,
            forward = Vector2.right,
            forceRespawn = forceRespawn,
        });

        // Assigned before PlaceShipInOrbit, which reads it.
        body = Hub.SolarSystem.Instance.bodies.First();

        if (forceRespawn)
            PlaceShipInOrbit();

        Coroutines.Run(ManageMarker());
        Coroutines.Run(RunTutorial());
    }

    private IEnumerator ManageMarker()
    {
        spriteMarker = new GameObject("OrbitingBodyMarker").transform;
        spriteMarker.gameObject.AddComponent<TransformLookup>();

        while (spriteMarker != null)
        {
            var markerWorldPos = body.positionInterpolated.x0y() + Vector3.forward * body.radius * 2;
            var markerScreenPos = Camera.main.WorldToScreenPoint(markerWorldPos).xy();
            spriteMarker.position = Canvas.ScreenPosToCanvasPos(markerScreenPos);

            yield return null;
        }
    }

    private IEnumerator RunTutorial()
    {
        while (Running)
        {
            yield return null;

            var ship = Hub.Ship.Instance;
            if (ship != null && ship.shipOrbitting.AutoOrbitting)
            {
                CompleteTutorial();
                break;
            }

            // A lost or out-of-power ship fails after a three-second delay; the break ensures the
            // range check below only runs on a live ship.
            if (ship == null || ship.shipObject == null || ship.shipPower.OutOfPower)
            {
                yield return new WaitForSeconds(3);

                FailTutorial();
                break;
            }

            if (!Hub.Ship.Instance.shipOrbitting.InOrbitRange)
            {
                FailTutorial();
                break;
            }
        }
    }

    private void PlaceShipInOrbit()
    {
        var ship = Hub.Ship.Instance;
        // Places the ship below the body at 1.6 radii and pushes it to the right, again at right
        // angles to the offset.
        var position = body.position - Vector2.up * (body.radius + body.radius * ORBIT_HEIGHT);

        ship.shipPhysics.Translate(position - ship.shipPhysics.position);
        ship.shipPhysics.ApplyForceOnce(Vector2.right * GravityUtils.CaluculateSpeedForOrbit(body, body.radius * ORBIT_HEIGHT));
        // Calls Update instead of AutoOrbit, so engaging auto-orbit is left to the player and is
        // what completes the chapter.
        ship.shipOrbitting.Update();

        Hub.FlightTutorialSceneManager.FlightCameraBehaviour.ResetCamera();
    }

    protected override void Cleanup()
    {
        base.Cleanup();

        if (spriteMarker != null)
            GameObject.DestroyImmediate(spriteMarker.gameObject);
    }
}
