using System.Collections.Generic;
using Swizzle;
using UnityEngine;

/// <summary>
/// Places pickups on a ring around every orbitable body of the current system; each ring moves
/// with its body. Collected pickups are destroyed, so their entries read as null.
/// </summary>
public class PickupSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject pickupPrefab;
    [SerializeField]
    private int pickupsPerBody = 6;
    /// <summary>
    /// Ring height above the surface, in body radii.
    /// </summary>
    [SerializeField]
    private float orbitHeight = 0.6f;

    private Dictionary<SystemBody, List<GameObject>> pickups = new Dictionary<SystemBody, List<GameObject>>();

    public void SpawnPickups()
    {
        foreach (List<GameObject> list in pickups.Values)
        {
            foreach (GameObject pickup in list)
            {
                if (pickup != null)
                {
                    Destroy(pickup);
                }
            }
        }
        pickups.Clear();

        foreach (SystemBody body in Hub.SolarSystem.Instance.bodies)
        {
            if (!body.allowOrbit)
            {
                continue;
            }
            List<GameObject> list = new List<GameObject>();
            float distance = body.radius * (1f + orbitHeight);
            for (int i = 0; i < pickupsPerBody; i++)
            {
                float angle = 360f * i / pickupsPerBody;
                Vector2 offset = Math2D.Rotate(Vector2.right, angle) * distance;
                GameObject pickup = Instantiate(pickupPrefab, (body.position + offset).x0y(), Quaternion.identity) as GameObject;
                pickup.transform.parent = body.transform;
                list.Add(pickup);
            }
            pickups[body] = list;
        }
    }

    public IEnumerable<GameObject> GetPickupsAroundBody(SystemBody body)
    {
        List<GameObject> list;
        return pickups.TryGetValue(body, out list) ? list : new List<GameObject>();
    }
}
