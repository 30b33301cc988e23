using System;

/// <summary>
/// A mission objective: it reserves the bodies it is played on and reports, through
/// FinishedCallback, whether it succeeded.
/// </summary>
public abstract class ObjectiveBase
{
    public Action<ObjectiveBase, bool> FinishedCallback = (objective, success) => { };

    public SystemBody[] Dependencies { get; private set; }

    public virtual void Init(SystemBody[] bodies)
    {
        Dependencies = bodies;
    }

    /// <summary>
    /// Removes what the objective placed in the world.
    /// </summary>
    public abstract void Cleanup();

    protected void Finish(bool success)
    {
        Cleanup();
        FinishedCallback(this, success);
    }
}
