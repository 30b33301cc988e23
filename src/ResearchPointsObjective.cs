using System.Collections;
using UnityEngine;

/// <summary>
/// Succeeds once the ship has picked up the objective's amount of research points, and fails when
/// its seconds of game time run out first.
/// </summary>
public class ResearchPointsObjective : ObjectiveBase
{
    private ObjectiveData data;
    private float collected;
    private bool running;

    public override void Init(SystemBody[] bodies)
    {
        base.Init(bodies);
        data = GameSettings.GetObjectiveOfType(GetType());
        running = true;
        GameEvents.Subscribe<ResourcesCollectedEvent>(ResourcesCollected);
        Coroutines.Run(TimeLimit());
    }

    public override void Cleanup()
    {
        running = false;
        GameEvents.Unsubscribe<ResourcesCollectedEvent>(ResourcesCollected);
    }

    private void ResourcesCollected(ResourcesCollectedEvent evt)
    {
        if (evt.resourceType == ResourceType.ResearchPoints)
        {
            collected += evt.amount;
            if (collected >= data.Amount)
            {
                Finish(true);
            }
        }
    }

    private IEnumerator TimeLimit()
    {
        yield return new WaitForSeconds(data.Seconds);
        if (running)
        {
            Finish(false);
        }
    }
}
