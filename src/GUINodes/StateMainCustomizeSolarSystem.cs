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
