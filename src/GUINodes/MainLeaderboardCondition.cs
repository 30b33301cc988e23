/*
 * Defines an empty GUI event type and a link condition triggered by that event.
 */
using UnityEngine;

namespace GUINodes
{
    public class MainLeaderboardConditionEvent : GUIEvent
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainLeaderboardCondition : Nodes.ActiveEventTriggeredCondition<MainLeaderboardConditionEvent>
    {
    }
}
