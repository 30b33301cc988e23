/*
 * Resizes the pickup sphere each frame: while the ship auto-orbits, it grows to reach the orbit,
 * and otherwise it returns to its starting size.
 */
using UnityEngine;



public class CoinMagnet : MonoBehaviour
{
    [SerializeField] private ShipOrbitting shipOrbitting;
    [SerializeField] private SphereCollider pickupCollider;

    private float normalRadius;



    private void Start()
    {
        normalRadius = pickupCollider.radius;
    }

    private void Update()
    {
        // For example, a body radius of 2 with orbit radii 1.5 and 2.5 gives 2 × 2 = 4.
        if (shipOrbitting.AutoOrbitting)
            pickupCollider.radius = shipOrbitting.TargetBody.radius * ((shipOrbitting.CurrentOrbitSettings.MinOrbitRadius + shipOrbitting.CurrentOrbitSettings.MaxOrbitRadius) / 2f);
        else
            pickupCollider.radius = normalRadius;
    }
}
