/*
 * After the base activation, switches navigation to customizer mode whenever this scene state
 * becomes active.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainJourneyResult : SceneState
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            Hub.Navigation.GameMode = NavigationHub.Mode.CUSTOMIZER;
        }
    }
}
