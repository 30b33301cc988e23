/*
 * Starts the blackhole minigame when the scene state activates, switches navigation to blackhole
 * mode, and stops the minigame on deactivation. A difficulty set earlier through SetDifficulty is
 * used for one activation only; otherwise the difficulty is derived from the current profile's
 * level through GameSettings.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainBlackholeMinigame : SceneState
    {
        private static BlackholeGameManager.Difficulty? difficulty;
        
        public static void SetDifficulty(BlackholeGameManager.Difficulty difficulty)
        {
            StateMainBlackholeMinigame.difficulty = difficulty;
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            difficulty ??= GameSettings.GetMinigameDifficulty(InterstellarProfileManager.CurrentSaveGame.Profile.Level);
            Hub.Game.BlackholeGameManager.BeginGame(difficulty.Value);
            // Clearing the value after use means the next activation falls back to the level-based
            // difficulty unless SetDifficulty is called again first.
            difficulty = null;
            
            Hub.Navigation.GameMode = NavigationHub.Mode.BLACKHOLE;
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            Hub.Game.BlackholeGameManager.StopGame();
        }
    }
}
