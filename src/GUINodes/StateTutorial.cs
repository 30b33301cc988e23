/*
 * Resumes the game and starts the tutorial named in the inspector on activation. On deactivation
 * it stops the tutorial, passing true, and then pauses the game again.
 */
using UnityEngine;
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateTutorial : SceneState
    {
        [SerializeField]
        private string tutorialName;

        protected override void OnActivate()
        {
            base.OnActivate();
            Hub.Game.ResumeGame();
            Hub.TutorialManager.StartTutorial(tutorialName);
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            Hub.TutorialManager.StopTutorial(true);
            Hub.Game.PauseGame();
        }
    }
}
