/*
 * Reports achievement progress to the platform returned by the Game Center provider. When there is
 * no platform, the local user isn't authenticated, or the game runs in the editor, it calls back
 * false at once and reports nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
    public class GameCenterAchievementProgressReporter : IAchievementProgressReporter
    {
        private IPlatformProvider platformProvider = new GameCenterPlatformProvider();

        public void Progress(double progress, string achievementId, Action<bool> callback)
        {
            ISocialPlatform socialPlatform = platformProvider.GetPlatform();
            if (socialPlatform != null && socialPlatform.localUser.authenticated && !Application.isEditor)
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
