/*
 * Authenticates the local user on the platform from the Game Center provider and passes the result
 * to the callback given to Initialize. A missing platform answers false and an already
 * authenticated user answers true straight away; otherwise the outcome arrives later through
 * AuthFinished.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace Sticky.GameServices
{
    public class GameCenterInitializer : ISocialInitializer
    {
        private Action<bool> callback;
        private IPlatformProvider platformProvider = new GameCenterPlatformProvider();

        public void Initialize(Action<bool> finishedCallback)
        {
            callback = finishedCallback;
            Authenticate();
        }

        /// <summary>
        /// A false pauseStatus means resuming, which reruns authentication; pausing does nothing.
        /// </summary>
        protected void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                // Ignore the finish callback when the app is resuming.
                callback = (success) => {};
                Authenticate();
            }
        }

        private void Authenticate()
        {
            ISocialPlatform socialPlatform = platformProvider.GetPlatform();
            if (socialPlatform == null)
            {
                // Relies on callback having been set by Initialize or by the resume branch; only
                // AuthFinished checks it for null.
                callback.Invoke(false);
            }
            else
            {
                ILocalUser localUser = socialPlatform.localUser;
                if (localUser.authenticated)
                {
                    callback.Invoke(true);
                }
                else
                {
                    localUser.Authenticate(AuthFinished);
                }
            }
        }

        private void AuthFinished(bool success)
        {
            if (callback != null)
            {
                callback.Invoke(success);
            }
        }
    }
}
