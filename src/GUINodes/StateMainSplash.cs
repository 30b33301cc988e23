/*
 * A scene state with no members of its own, registered under GUINodes.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainSplash : SceneState
    {
    }
}
