/*
 * An empty GUIEvent type and an empty scene state declared together.
 */
using Nodes;

namespace GUINodes
{
    public class StateQuitEvent : GUIEvent
    {
    }
    
    [Classification("GUINodes")]
    public class StateQuit : SceneState
    {
    }
}
