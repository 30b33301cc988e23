/*
 * Declares an empty SceneState subclass listed under the GUINodes classification.
 */
using UnityEngine;
using Nodes;

namespace GUINodes
{
    [Nodes.Classification("GUINodes")]
    public class StateMainLeaderboard : SceneState
    {
    }
}
