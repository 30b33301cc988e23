namespace GUINodes
{
    /// <summary>
    /// An event sent to one of the GUI machines; the links of its active state decide where it leads.
    /// </summary>
    public class GUIEvent
    {
    }

    public class NextScreenEvent : GUIEvent
    {
    }

    public class PreviousScreenEvent : GUIEvent
    {
    }

    public class ToWaitConditionEvent : GUIEvent
    {
    }

    public class MainFirstPlayConditionEvent : GUIEvent
    {
    }

    public class MainGalaxyMapConditionEvent : GUIEvent
    {
    }

    public class MainMySolarSystemConditionEvent : GUIEvent
    {
    }

    public class MainCustomizeSolarSystemConditionEvent : GUIEvent
    {
    }

    public class MainShipMenuConditionEvent : GUIEvent
    {
    }

    public class MainTutorialConditionEvent : GUIEvent
    {
    }

    public class MainBlackholeMinigameConditionEvent : GUIEvent
    {
    }

    [Nodes.Classification("GUINodes")]
    public class NextScreenCondition : Nodes.ActiveEventTriggeredCondition<NextScreenEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class PreviousScreenCondition : Nodes.ActiveEventTriggeredCondition<PreviousScreenEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class ToWaitCondition : Nodes.ActiveEventTriggeredCondition<ToWaitConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainFirstPlayCondition : Nodes.ActiveEventTriggeredCondition<MainFirstPlayConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainGalaxyMapCondition : Nodes.ActiveEventTriggeredCondition<MainGalaxyMapConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainMySolarSystemCondition : Nodes.ActiveEventTriggeredCondition<MainMySolarSystemConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainCustomizeSolarSystemCondition : Nodes.ActiveEventTriggeredCondition<MainCustomizeSolarSystemConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainShipMenuCondition : Nodes.ActiveEventTriggeredCondition<MainShipMenuConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainTutorialCondition : Nodes.ActiveEventTriggeredCondition<MainTutorialConditionEvent>
    {
    }

    [Nodes.Classification("GUINodes")]
    public class MainBlackholeMinigameCondition : Nodes.ActiveEventTriggeredCondition<MainBlackholeMinigameConditionEvent>
    {
    }

    /// <summary>
    /// The GUINodes name of the base state, for states that need no screen.
    /// </summary>
    public class State : Nodes.State
    {
    }

    /// <summary>
    /// Passes while the loading overlay is requested, or, with Shown false, while it is not.
    /// </summary>
    [Nodes.Classification("GUINodes")]
    public class OverlayShownCondition : Nodes.LinkCondition
    {
        public bool Shown = true;

        protected override bool IsValid
        {
            get { return ScreenInterstellar.OverlayShown == Shown; }
        }
    }

    /// <summary>
    /// A button that sends a new event of the chosen type to one of the GUI machines when clicked.
    /// </summary>
    public class GUIEventButton : UnityEngine.MonoBehaviour
    {
        public GUINodesMachineType Machine;
        public SerializedType<GUIEvent> Event = new SerializedType<GUIEvent>();

        private void OnClick()
        {
            UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(Machine, (GUIEvent)System.Activator.CreateInstance(Event.SelectedType));
        }
    }

    /// <summary>
    /// Passes on a PreviousScreenEvent while a game of the given mode is running, so that going
    /// back leads to that game.
    /// </summary>
    [Nodes.Classification("GUINodes")]
    public class PreviousScreenInModeCondition : PreviousScreenCondition
    {
        public GameManager.Mode Mode;

        protected override bool IsValid
        {
            get { return base.IsValid && Hub.Game.GameManager.CurrentSolarSystem != null && Hub.Game.GameManager.CurrentMode == Mode; }
        }
    }

    /// <summary>
    /// Passes once its state is finished if the game was started with a solar system's token, the
    /// link a shared system is opened with.
    /// </summary>
    [Nodes.Classification("GUINodes")]
    public class SolarSystemTokenCondition : Nodes.LinkCondition
    {
        public Nodes.State From;

        protected override bool IsValid
        {
            get { return From.IsFinished && SolarSystemDataManager.GetSolarSystemToken() != null; }
        }
    }
}

// Imported by screens that take nothing from it.
namespace SpaghettiMachine.GUINodes
{
}
