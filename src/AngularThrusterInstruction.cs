/// <summary>
/// Turning thrust: the throttle's sign gives the direction.
/// </summary>
public struct AngularThrusterInstruction
{
    public float throttle;

    public AngularThrusterInstruction(float throttle)
    {
        this.throttle = throttle;
    }

    public static AngularThrusterInstruction none { get { return new AngularThrusterInstruction(); } }

    /// <summary>
    /// Combines the instructions, so they cancel out or amplify one another.
    /// </summary>
    public static AngularThrusterInstruction Combine(AngularThrusterInstruction a, AngularThrusterInstruction b)
    {
        return new AngularThrusterInstruction(a.throttle + b.throttle);
    }
}
