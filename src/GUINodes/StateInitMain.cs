/*
 * Empty InitializerState subtype tagged for the GUINodes classification.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateInitMain : InitializerState
    {
    }
}
