/*
 * Reports achievement progress to the platform from the Google Play provider. When the platform is
 * missing or the local user isn't authenticated, it calls back false at once. Unlike the Game
 * Center reporter, it also reports from the editor.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
    public class GooglePlayGameServicesAchievementProgressReporter : IAchievementProgressReporter
    {
        private IPlatformProvider platformProvider = new GooglePlayPlatformProvider();

        public void Progress(double progress, string achievementId, Action<bool> callback)
        {
            ISocialPlatform socialPlatform = platformProvider.GetPlatform();
            if (socialPlatform != null && socialPlatform.localUser.authenticated)
            {
                socialPlatform.ReportProgress(achievementId, progress, (success) => callback(success));
            }
            else
            {
                callback.Invoke(false);
            }
        }
    }
}
