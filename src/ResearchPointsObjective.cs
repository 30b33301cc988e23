using System.Collections;
using UnityEngine;

/// <summary>
/// Succeeds once the ship has picked up the objective's amount of research points, and fails when
/// its seconds of flight time run out first.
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
        // Only the ship's flight counts: none while it is hidden under the map.
        for (float left = data.Seconds; running && left > 0f; )
        {
            yield return null;
            ShipHandle ship = Hub.Ship.Instance;
            left -= ship != null && ship.shipObject != null && ship.shipObject.activeSelf ? Time.deltaTime : 0f;
        }
        if (running)
        {
            Finish(false);
        }
    }
}
