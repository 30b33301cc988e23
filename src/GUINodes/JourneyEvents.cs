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

    /// <summary>
    /// Passes while the journey's overview is where the player is: a journey is in progress and its
    /// current stop is not being played. A black hole is played while the navigation mode is
    /// BLACKHOLE, a system while the game runs in it.
    /// </summary>
    [Nodes.Classification("GUINodes")]
    public class MainJourneyOverviewActiveCondition : Nodes.LinkCondition
    {
        protected override bool IsValid
        {
            get
            {
                JourneyData.JourneyEntry? stop = JourneyManager.currentJourneyEntry;
                if (stop == null)
                {
                    return false;
                }
                if (stop.Value.isBlackHole)
                {
                    return Hub.Navigation.GameMode != NavigationHub.Mode.BLACKHOLE;
                }
                BasicSolarSystemData game = Hub.Game.GameManager.CurrentSolarSystem;
                return game == null || game.Id != stop.Value.solarSystemData.Id;
            }
        }
    }
}
