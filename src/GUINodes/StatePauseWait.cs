/*
 * Keeps game time running while this state is active and freezes it when the state is left.
 * Deactivation adds a zero time modifier keyed by this state, and activation removes that
 * modifier. Each change also raises a PauseEvent, so listeners learn the new paused flag.
 */
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StatePauseWait : SceneState
    {
        public class PauseEvent
        {
            public readonly bool paused;

            public PauseEvent(bool paused)
            {
                this.paused = paused;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            ResumeGame();
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            PauseGame();
        }

        private void PauseGame()
        {
            // The modifier is keyed by this instance, so RemoveTimeModifier(this) removes exactly
            // this freeze.
            TimeManager.AddTimeModifier(this, 0f);
            GameEvents.Invoke(new PauseEvent(paused: true));
        }

        private void ResumeGame()
        {
            TimeManager.RemoveTimeModifier(this);
            GameEvents.Invoke(new PauseEvent(paused: false));
        }
    }
}
