/*
 * Resumes the game and sets explore navigation while the state is active. On deactivation it
 * pauses the game and saves the current profile without a completion callback.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainGame : SceneState
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            Hub.Game.ResumeGame();
            Hub.Navigation.GameMode = NavigationHub.Mode.EXPLORE;
        }
        
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            
            Hub.Game.PauseGame();
            InterstellarProfileManager.SaveGameData(InterstellarProfileManager.CurrentSaveGame.Profile, null);
        }
    }
}
