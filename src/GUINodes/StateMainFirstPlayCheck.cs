/*
 * One frame after activation, sends the main machine one of two events, chosen by whether the
 * "Designer" tutorial is completed. A completed tutorial sends NextScreenEvent and logs a
 * returning user. Otherwise it sends MainFirstPlayConditionEvent and logs a new user.
 */
using System.Collections;
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateMainFirstPlayCheck : State
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            Coroutines.Run(SendEvents());
        }

        private IEnumerator SendEvents()
        {
            // The event is sent a frame later, not from inside OnActivate itself.
            yield return null;

            if (Hub.Game.IsTutorialCompleted("Designer"))
            {
                UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(GUINodesMachineType.MAIN, new NextScreenEvent());
                UnityEngine.Debug.Log("<color=#FF5577>Flow initialized: RETURNING USER</color>", this);
            }
            else
            {
                UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(GUINodesMachineType.MAIN, new MainFirstPlayConditionEvent());
                UnityEngine.Debug.Log("<color=#FF5577>Flow initialized: NEW USER</color>", this);
            }
        }
    }
}
