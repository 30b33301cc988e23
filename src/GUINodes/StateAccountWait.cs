/*
 * A plain State subtype with no behaviour beyond its base.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateAccountWait : State
    {
    }
}
