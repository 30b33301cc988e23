using UnityEngine;

/// <summary>
/// Component message.
/// </summary>
public class ShipHandle {
    /// <summary>
    /// The ship object.
    /// </summary>
    public readonly GameObject shipObject;
    /// <summary>
    /// The ship physics.
    /// </summary>
    public readonly ShipPhysics shipPhysics;
    /// <summary>
    /// The ship health.
    /// </summary>
    public readonly ShipHealth shipHealth;
    /// <summary>
    /// The ship engine.
    /// </summary>
    public readonly ShipEngine shipEngine;
    /// <summary>
    /// The ship controller.
    /// </summary>
    public readonly ShipController shipController;
    /// <summary>
    /// The ship power.
    /// </summary>
    public readonly ShipPower shipPower;
    /// <summary>
    /// The ship configuration.
    /// </summary>
    public readonly ShipConfiguration shipConfiguration;
    /// <summary>
    /// The ship navigation.
    /// </summary>
    public readonly ShipNavigation shipNavigation;
    /// <summary>
    /// The ship cargo.
    /// </summary>
    public readonly ShipCargo shipCargo;
    /// <summary>
    /// The ship orbitting.
    /// </summary>
    public readonly ShipOrbitting shipOrbitting;
    /// <summary>
    /// The ship resource collector.
    /// </summary>
    public readonly ResourceCollector shipResourceCollector;

    /// <summary>
    /// Fields are readonly and set only here; arguments are stored as given without checks.
    /// </summary>
    public ShipHandle(GameObject shipObject, ShipPhysics shipPhysics, ShipHealth shipHealth, ShipEngine shipEngine, ShipController shipController, ShipPower shipPower, ShipConfiguration shipConfiguration, ShipNavigation shipNavigation, ShipCargo shipCargo, ShipOrbitting shipOrbitting, ResourceCollector resourceCollector) {
        this.shipObject = shipObject;
        this.shipPhysics = shipPhysics;
        this.shipHealth = shipHealth;
        this.shipEngine = shipEngine;
        this.shipController = shipController;
        this.shipPower = shipPower;
        this.shipConfiguration = shipConfiguration;
        this.shipNavigation = shipNavigation;
        this.shipCargo = shipCargo;
        this.shipOrbitting = shipOrbitting;
        this.shipResourceCollector = resourceCollector;
    }
}
