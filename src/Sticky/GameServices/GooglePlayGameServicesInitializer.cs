/*
 * Authenticates the local user on the platform from the Google Play provider and hands the result
 * to the callback given to Initialize. With no platform it answers false, and with an
 * authenticated user it answers true immediately; otherwise AuthFinished delivers the outcome
 * later.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
    public class GooglePlayGameServicesInitializer : ISocialInitializer
    {
        private Action<bool> callback;
        private IPlatformProvider platformProvider = new GooglePlayPlatformProvider();

        public void Initialize(Action<bool> finishedCallback)
        {
            callback = finishedCallback;
            Authenticate();
        }

        /// <summary>
        /// Only a resume (pauseStatus false) reruns authentication; a pause is ignored.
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
                // Needs callback to be set beforehand by Initialize or the resume branch; the null
                // check exists only in AuthFinished.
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
