/*
 * Sets my-solar-system navigation and resumes the game on activation, then pauses the game again
 * when the scene state deactivates.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainMySolarSystem : SceneState
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            Hub.Navigation.GameMode = NavigationHub.Mode.MYSOLARSYSTEM;
            Hub.Game.ResumeGame();
        }
        
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            Hub.Game.PauseGame();
        }
    }
}
