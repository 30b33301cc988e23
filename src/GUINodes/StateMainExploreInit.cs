/*
 * Waits one frame after activation, then loads a solar system and instantiates the game in normal
 * mode. A system already selected in ExploreManager takes priority. Otherwise a random basic
 * system is fetched for the current profile's id and level. An incomplete system is loaded before
 * instantiation. Any web error opens a retry popup whose retry reruns the whole Load step, with
 * network errors shown as internal errors.
 */
using System.Collections;
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainExploreInit : SceneState
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            Coroutines.Run(WaitOneFrameAndLoadSystem());
        }

        private IEnumerator WaitOneFrameAndLoadSystem()
        {
            yield return null;
            Load();
        }

        private void Load()
        {
            if (ExploreManager.SelectedSystem != null)
            {
                LoadSolarSystem(ExploreManager.SelectedSystem);
                return;
            }
            
            LoadRandomSystem();
        }

        private void LoadRandomSystem()
        {
            InterstellarProfile profile = InterstellarProfileManager.CurrentSaveGame.Profile;
            SolarSystemDataManager.LoadRandomBasicSolarSystem(profile.Id, profile.Level, (error, data) => 
            {
                if (!error)
                {
                    LoadSolarSystem(data);
                }
                else
                {
                    OnError(error);
                }
            });
        }

        private void LoadSolarSystem(BasicSolarSystemData system)
        {
            // A complete system needs no request, so it goes straight to instantiation with no
            // error.
            if (system.IsComplete)
            {
                OnSolarSystemLoaded(null, system);
            }
            else
            {
                system.Load(error => OnSolarSystemLoaded(error, system));
            }
        }

        private void OnSolarSystemLoaded(WebError error, BasicSolarSystemData data)
        {
            if (!error)
            {
                // The selection is cleared only on success, so a retry after a failure loads the
                // same selected system again.
                ExploreManager.SelectedSystem = null;
                Hub.Game.InstantiateGame(data, GameManager.Mode.Normal);
            }
            else
            {
                OnError(error);
            }
        }

        private void OnError(WebError error)
        {
            if (error.code == WebError.NETWORK_ERROR)
            {
                error = WebErrorLookup.ErrorFromCode(WebError.INTERNAL_ERROR);
            }
            // Retry calls Load rather than the failed step, so the choice between a selected and a
            // random system is made again.
            ScreenInterstellar.ShowWebErrorRetryPopup(error, Load, ScreenInterstellar.Redirect);
        }
    }
}
