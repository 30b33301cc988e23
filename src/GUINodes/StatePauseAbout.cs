/*
 * An empty GUIEvent type paired with an empty scene state.
 */
using Nodes;

namespace GUINodes
{
    public class StatePauseAboutEvent : GUIEvent
    {
    }

    [Classification("GUINodes")]
    public class StatePauseAbout : SceneState
    {
    }
}
