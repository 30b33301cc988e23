/*
 * Turns a ShipInstruction into force and torque on ShipPhysics. Both throttles are scaled by the
 * share of the requested power that the ShipPower source actually supplied. The resulting
 * throttles and forces are stored for other components, such as thruster effects, to read.
 */
using SLinq;
using UnityEngine;

public class ShipEngine : MonoBehaviour
{
    [SerializeField] ShipPhysics physics;
    [SerializeField] ShipConfiguration configuration;
    [SerializeField] public ShipPower energy;

    public ShipPower Energy { get { return energy; } }
    public float maxThrust { get { return configuration.thrusterForce; } }
    public float maxAngularThrust { get { return configuration.angularThrusterForce; } }

    public Vector2 thrusterForce { get; private set; }
    public float translationalThrottle { get; private set; }
    public float angularThrusterForce { get; private set; }
    public float angularThrusterThrottle { get; private set; }

    public void RunThrusters(ShipInstruction instruction)
    {
        var energyConsumed = configuration.powerConsumption;

        // Demand depends only on the translational throttle, so turning alone draws no power.
        var requiredPower = energyConsumed * Mathf.Clamp01(instruction.translationalInstruction.throttle) * Time.deltaTime;
        // Without a power source the demand counts as fully met.
        var consumedPower = energy != null ? energy.ConsumePower(requiredPower) : requiredPower;
        // Example: 2 requested and 1 supplied gives 0.5, halving both throttles; zero demand
        // counts as full power, so turning in place still works.
        var powerFraction = requiredPower > 0f ? consumedPower / requiredPower : 1f;

        translationalThrottle = Mathf.Clamp01(instruction.translationalInstruction.throttle * powerFraction);
        angularThrusterThrottle = Mathf.Clamp01(instruction.angularInstruction.throttle * powerFraction);

        if (instruction.translationalInstruction.direction == Vector2.zero)
            thrusterForce = Vector2.zero;
        else
            thrusterForce = instruction.translationalInstruction.direction.normalized * maxThrust * translationalThrottle;

        // Unlike the stored throttle, this keeps its sign and is not clamped, so a negative
        // throttle turns the other way.
        angularThrusterForce = instruction.angularInstruction.throttle * maxAngularThrust * powerFraction;

        physics.ApplyForce(thrusterForce);
        physics.ApplyTorque(angularThrusterForce);
    }
}
