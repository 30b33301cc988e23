/*
 * Listens to the ship's collision event and, only when the configuration's deadOnImpact flag is
 * set, damages health at the hit position by relative speed times coll.body's mass.
 */
using UnityEngine;

public class DamageOnCollision : MonoBehaviour
{
    [SerializeField] ShipCollision collision;
    [SerializeField] ShipConfiguration configuration;
    [SerializeField] ShipHealth health;

    void Start()
    {
        collision.onCollision += (coll) =>
        {
            if (configuration.deadOnImpact)
            {
                health.TakeDamage(coll.position, coll.relativeVelocity.magnitude * coll.body.mass);
            }
        };
    }

}
