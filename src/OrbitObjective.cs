/*
 * Init copies the bodies into a to-do list and parents one reticle to each body so it moves with
 * it. It then hooks the current ship's BodyOrbitted, and each respawn hooks the new ship the same
 * way. Cleanup, run through Finish, unhooks both events and destroys the reticles.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks its bodies with the objective's reticle and succeeds once the ship has orbited each of
/// them, whichever ship is spawned meanwhile.
/// </summary>
public class OrbitObjective : ObjectiveBase
{
    private List<SystemBody> bodiesToOrbit;
    private List<GameObject> reticles = new List<GameObject>();
    private ShipOrbitting shipOrbitting;

    public override void Init(SystemBody[] bodies)
    {
        base.Init(bodies);
        // A copy, so removing orbited bodies leaves Dependencies intact.
        bodiesToOrbit = new List<SystemBody>(bodies);
        GameObject reticlePrefab = GameSettings.GetObjectiveOfType(GetType()).ReticlePrefab;
        foreach (SystemBody body in bodies)
        {
            GameObject reticle = (GameObject)Object.Instantiate(reticlePrefab, body.transform.position, Quaternion.identity);
            reticle.transform.parent = body.transform;
            reticles.Add(reticle);
        }
        Hub.Ship.Spawner.onShipSpawned += FollowShip;
        // The spawn event only covers later ships, so the current ship is hooked here.
        FollowShip();
    }

    public override void Cleanup()
    {
        Hub.Ship.Spawner.onShipSpawned -= FollowShip;
        if (shipOrbitting != null)
        {
            shipOrbitting.BodyOrbitted -= BodyOrbitted;
        }
        foreach (GameObject reticle in reticles)
        {
            Object.Destroy(reticle);
        }
    }

    private void FollowShip()
    {
        shipOrbitting = Hub.Ship.Instance.shipOrbitting;
        shipOrbitting.BodyOrbitted += BodyOrbitted;
    }

    private void BodyOrbitted(SystemBody body)
    {
        // Remove returns false for bodies not in the list or already orbited. For bodies A and B,
        // orbiting A leaves B, orbiting A again does nothing, and orbiting B finishes.
        if (bodiesToOrbit.Remove(body) && bodiesToOrbit.Count == 0)
        {
            Finish(true);
        }
    }
}
