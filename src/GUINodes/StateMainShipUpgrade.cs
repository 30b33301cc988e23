/*
 * Declares a memberless GUIEvent subtype and a memberless scene state.
 */
using Nodes;

namespace GUINodes
{
    public class StateMainShipUpgradeEvent : GUIEvent
    {
    }

    [Classification("GUINodes")]
    public class StateMainShipUpgrade : SceneState
    {
    }
}
