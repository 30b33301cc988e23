/*
 * Each physics step, when collision is enabled, asks the solar system for a hit at the ship's
 * position and radius, pushes the ship out of the object, removes its velocity along the hit
 * direction, then raises onCollision.
 */
using System;
using UnityEngine;

public class ShipCollision : MonoBehaviour
{
    [SerializeField] ShipDependencies dependencies;
    [SerializeField] ShipPhysics physics;
    [SerializeField] ShipConfiguration configuration;

    /// <summary>
    /// Starts with an empty handler, so it can be raised without a null check even with no
    /// subscribers.
    /// </summary>
    public event Action<CollisionInfo> onCollision = a => { };

    void FixedUpdate()
    {
        if (!configuration.enableCollision)
            return;

        var collision = dependencies.solarSystem.GetCollision(physics.position, configuration.shipRadius, physics.velocity);
        if (collision != null)
        {
            physics.Translate(collision.Value.outOfObjectVector);
            physics.ApplyForceOnce(-(Vector2)Vector3.Project(physics.velocity, collision.Value.direction));
            onCollision(collision.Value);
        }
    }
}
