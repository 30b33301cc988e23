/*
 * Starts a Facebook social login as soon as the state activates and shows an overlay until the
 * callback arrives. On success without a conflict, it raises a LoginEndedEvent and sends the
 * account machine a ToWaitConditionEvent. When the result reports a conflict, it shows a conflict
 * popup and hands that same success step to the popup. On an error, a popup offers a retry, which
 * reruns the whole login, or a cancel, which sends the account machine a PreviousScreenEvent.
 */
using UnityEngine;
using Nodes;

namespace GUINodes
{
    [Classification("GUINodes")]
    public class StateAccountLoginSocial : State
    {
        /// <summary>
        /// Body text passed to the error popup when the login fails.
        /// </summary>
        [SerializeField]
        private SerializedString errorLoginBody;

        protected override void OnActivate()
        {
            base.OnActivate();
            LoginFacebook();
        }

        private void LoginFacebook()
        {
            InterstellarProfileManager.LoginSocial(UserData.SocialPlatformId.facebook, LoginFacebookHandler);
            ScreenInterstellar.ShowOverlay();
        }

        private void LoginFacebookHandler(WebError error, LoginResult result)
        {
            ScreenInterstellar.HideOverlay();
            if (!error)
            {
                if (result.HasConflict)
                {
                    ScreenInterstellar.ShowLoginConflictPopup(result, OnLoginSuccessful);
                }
                else
                {
                    OnLoginSuccessful();
                }
            }
            else
            {
                ScreenInterstellar.ShowAccountErrorPopup(error, errorLoginBody, LoginFacebook, OnLoginCancelled);
            }
        }

        private void OnLoginSuccessful()
        {
            GameEvents.Invoke(new LoginEndedEvent(true));
            UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(GUINodesMachineType.ACCOUNT, new ToWaitConditionEvent());
        }

        private void OnLoginCancelled()
        {
            UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(GUINodesMachineType.ACCOUNT, new PreviousScreenEvent());
        }
    }
}
