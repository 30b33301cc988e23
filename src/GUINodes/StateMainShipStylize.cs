/*
 * An empty GUIEvent type and an empty scene state of matching name.
 */
using Nodes;

namespace GUINodes
{
    public class StateMainShipStylizeEvent : GUIEvent
    {
    }

    [Classification("GUINodes")]
    public class StateMainShipStylize : SceneState
    {
    }
}
