/*
 * Advances JourneyManager to its next selection every time this scene state activates.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainJourneyOverview : SceneState
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            JourneyManager.SelectNext();
        }
    }
}
