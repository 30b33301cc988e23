/*
 * Value types carrying thruster commands: a translational direction with a throttle, and a pairing
 * of that with an angular command. ShipNavigation builds them, Combine merges them, and
 * ShipEngine.RunThrusters executes them.
 */
using UnityEngine;

public struct TranslationalThrusterInstruction
{
    public Vector2 direction;
    public float throttle;

    public TranslationalThrusterInstruction(Vector2 direction, float throttle)
    {
        this.direction = direction;
        this.throttle = throttle;
    }

    /// <summary>
    /// The default struct has zero direction and zero throttle, which RunThrusters turns into no
    /// translational force.
    /// </summary>
    public static TranslationalThrusterInstruction none { get { return new TranslationalThrusterInstruction(); } }

    /// <summary>
    /// Combines the intructions, so they cancel out or amplify one another
    /// </summary>
    public static TranslationalThrusterInstruction Combine(TranslationalThrusterInstruction a, TranslationalThrusterInstruction b)
    {
        // Example: (1,0) at throttle 1 plus (-1,0) at 0.5 sums to (0.5,0), giving direction (1,0)
        // and throttle 0.5; equal opposite commands give zero throttle.
        var direction = a.direction * a.throttle + b.direction * b.throttle;
        return new TranslationalThrusterInstruction(direction.normalized, direction.magnitude);
    }
}

public struct ShipInstruction
{
    public TranslationalThrusterInstruction translationalInstruction;
    public AngularThrusterInstruction angularInstruction;

    public ShipInstruction(TranslationalThrusterInstruction translationalInstruction, AngularThrusterInstruction angularInstruction)
    {
        this.translationalInstruction = translationalInstruction;
        this.angularInstruction = angularInstruction;
    }

    /// <summary>
    /// Both parts are defaults, so the ship applies no thrust and no torque.
    /// </summary>
    public static ShipInstruction none { get { return new ShipInstruction(); } }

    /// <summary>
    /// Each part is merged by its own type's Combine.
    /// </summary>
    public static ShipInstruction Combine(ShipInstruction a, ShipInstruction b)
    {
        return new ShipInstruction(
            TranslationalThrusterInstruction.Combine(a.translationalInstruction, b.translationalInstruction),
            AngularThrusterInstruction.Combine(a.angularInstruction, b.angularInstruction));
    }
}
