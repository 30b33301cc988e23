/*
 * A memberless GUIEvent type alongside a memberless scene state.
 */
using Nodes;

namespace GUINodes
{
    public class StatePausePatchesEvent : GUIEvent
    {
    }
    
    [Classification("GUINodes")]
    public class StatePausePatches : SceneState
    {
    }
}
