/*
 * Declares an empty GUIEvent type next to an empty scene state.
 */
using Nodes;

namespace GUINodes
{
    public class StateMainRateAppEvent : GUIEvent
    {
    }

    [Classification("GUINodes")]
    public class StateMainRateApp : SceneState
    {
    }
}
