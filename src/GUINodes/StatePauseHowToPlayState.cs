/*
 * Declares an empty GUIEvent subtype and an empty scene state together.
 */
using Nodes;

namespace GUINodes
{
    public class StatePauseHowToPlayEvent : GUIEvent
    {
    }

    [Classification("GUINodes")]
    public class StatePauseHowToPlay : SceneState
    {
    }
}
