/*
 * Declares an empty GUIEvent type and a matching empty scene state.
 */
using Nodes;


namespace GUINodes
{
    public class StatePauseSettingsEvent : GUIEvent
    {
    }

    [Classification("GUINodes")]
    public class StatePauseSettings : SceneState
    {
    }
}
