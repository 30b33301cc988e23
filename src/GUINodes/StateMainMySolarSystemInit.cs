/*
 * Sets customizer navigation, then one frame later makes sure the profile's own solar system runs
 * in MySolarSystem mode. If that system and mode are already current, it only raises
 * GameInstantiated again instead of rebuilding the game. Otherwise it instantiates the game with
 * that system.
 */
using System.Collections;
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainMySolarSystemInit : State
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            Hub.Navigation.GameMode = NavigationHub.Mode.CUSTOMIZER;
            Coroutines.Run(WaitOneFrameAndInstantiateGame());
        }

        private IEnumerator WaitOneFrameAndInstantiateGame()
        {
            yield return null;
            
            string systemId = InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystemId;
            BasicSolarSystemData solarSystem = SolarSystemDataManager.GetBasicSolarSystemData(systemId);

            if (Hub.Game.GameManager.CurrentSolarSystem == solarSystem
                && Hub.Game.GameManager.CurrentMode == GameManager.Mode.MySolarSystem)
            {
                // Listeners that wait for instantiation still get their signal without a rebuild.
                Hub.Game.GameManager.GameInstantiated.Invoke();
            }
            else
            {
                Hub.Game.InstantiateGame(solarSystem, GameManager.Mode.MySolarSystem);
            }
        }
    }
}
