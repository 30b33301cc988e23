using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainCustomizeSolarSystem : SceneState
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            // Switches navigation to customizer mode on entry and leaves it unchanged on exit.
            Hub.Navigation.GameMode = NavigationHub.Mode.CUSTOMIZER;
            // The ship stays hidden in the designer, also when the map's way in has just built the system.
            Hub.Game.PauseGame();
            Hub.SolarSystem.DesignerManager.Enter();
        }

        protected override void OnDeactivate()
        {
            // Left while the body panel is still shown, so that it takes the cancel.
            Hub.SolarSystem.DesignerManager.Leave();
            base.OnDeactivate();
        }
    }
}
