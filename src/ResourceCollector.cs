/*
 * Each frame, it scans the solar system's bodies that have a resource type. It starts one Harvest
 * coroutine for each body that comes within reach and forgets bodies that leave. A harvest reports
 * gathered amounts every frame until its body is out of reach. Pickups touching the trigger are
 * reserved and pulled in over 0.2 s before counting as one unit. The events start with empty
 * handlers, so they can be raised without null checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class ResourceCollector : MonoBehaviour
{
    public event System.Action<ResourceType, float> ResourceGathered = (a, b) => { };
    public event System.Action<ResourceType> HarvestingStarted = (a) => { };
    public event System.Action<ResourceType> HarvestingStopped = (a) => { };

    /// <summary>
    /// This value is a factor on each body's radius, not a distance.
    /// </summary>
    [SerializeField] private float minDistForCollection = 1.0f;
    [SerializeField] private ShipDependencies dependencies;
    [SerializeField] private ShipPhysics physics;
    /// <summary>
    /// This is the number of units gathered per second from non-solar bodies.
    /// </summary>
    [SerializeField] private float harvestFrequency = 2f;
    [SerializeField] private float solarRechargeTime = 4f;

    private List<SystemBody> _bodiesInReach = new List<SystemBody>();
    public IEnumerable<SystemBody> bodiesInReach { get { return _bodiesInReach; } }

    protected void Update()
    {
        // for each body in system
        foreach (SystemBody body in dependencies.solarSystem.bodies)
        {
            // if no resource type defined, skip
            if (body.resourceType == ResourceType.None)
                continue;

            // adding new harvesting object
            if (IsBodyInReach(body) && !_bodiesInReach.Contains(body))
            {
                // The list stops a second coroutine from starting for a body already being
                // harvested. Removal only lets a later re-entry start a new one, because the
                // coroutine ends on its own.
                _bodiesInReach.Add(body);
                StartCoroutine(Harvest(body));
            }
            // removing previously added body
            else if (!IsBodyInReach(body) && _bodiesInReach.Contains(body))
            {
                _bodiesInReach.Remove(body);
            }
        }
    }

    private Transform _trans;
    private Transform trans { get { if (_trans == null) _trans = transform; return _trans; } }


    protected void OnTriggerEnter(Collider other)
    { 
        Pickup pickup = other.GetComponent<Pickup>();

        // Reserving marks the pickup, so later contacts, from this collector or another, skip it
        // and it is attracted only once.
        if (pickup == null || pickup.Reserved)
            return;

        pickup.Reserve();
        StartCoroutine(Attract(pickup));
    }

    private IEnumerator Harvest(SystemBody body)
    {
        HarvestingStarted(body.resourceType);

        while (IsBodyInReach(body))
        {
            if (body.resourceType == ResourceType.Solar)
                ResourceGathered(body.resourceType, Time.deltaTime * Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Energy) / solarRechargeTime);
            else
                ResourceGathered(body.resourceType, Time.deltaTime * harvestFrequency);
            
            yield return null;
        }

        HarvestingStopped(body.resourceType);
    }

    private bool IsBodyInReach(SystemBody body)
    {
        Vector2 vec = body.position - physics.position;
        // This is the distance from the body's surface. With radius 3 and factor 1, a centre
        // distance of 5 gives 2, which is under 3 and so in reach; a centre distance of 7 gives 4,
        // which is not.
        float dist = vec.magnitude - body.radius;

        // check if close enough to body
        bool isCollidingWithBody = dist < body.radius * minDistForCollection;

        return isCollidingWithBody;
    }

    private IEnumerator Attract(Pickup pickup)
    {
        Timer t = new Timer(0.2f);
        Vector3 orgPickupPos = pickup.Position;

        // The target position is read every frame, so the pickup follows the moving collector.
        // Lerp clamps progress, so it never overshoots.
        while (t)
        {
            pickup.Position = Vector3.Lerp(orgPickupPos, trans.position, t.progress);
            yield return null;
        }

        // Once the timer ends, the pickup is consumed and counted as one unit of its type.
        pickup.OnPickup();
        ResourceGathered(pickup.Type, 1.0f);
        UnitySingleton<AudioManager>.Instance.BlastPickup();
    }
}
