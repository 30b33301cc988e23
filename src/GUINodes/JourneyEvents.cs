namespace GUINodes
{
    /// <summary>
    /// Sent by ExploreManager and JourneyManager, which lead to these screens themselves.
    /// </summary>
    public class MainExploreInitConditionEvent : GUIEvent
    {
    }

    public class MainJourneyOverviewConditionEvent : GUIEvent
    {
    }

    public class MainJourneyResultConditionEvent : GUIEvent
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainExploreInitCondition : Nodes.ActiveEventTriggeredCondition<MainExploreInitConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainJourneyOverviewCondition : Nodes.ActiveEventTriggeredCondition<MainJourneyOverviewConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainJourneyResultCondition : Nodes.ActiveEventTriggeredCondition<MainJourneyResultConditionEvent>
    {
    }
}
