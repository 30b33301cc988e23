using System;
using System.Collections.Generic;

namespace Sticky.GameServices
{
    // Rationale: provide high-level code interaction for achievements, allowing the facade
    // to automatically route requests to the appropriate backend provider for the platform.
    public static class Achievements
    {
        // Implementation progress reporters are cached for the life of the app. Each reporter
        // caches the best progress for its achievement IDs.
        private static Dictionary<Type, AchievementCachedReporter> posterLookup =
            new Dictionary<Type, AchievementCachedReporter>();
			
        // Mark an achievement as complete.
        public static void Award(string achievementId)
        {
            SetProgress(100, achievementId);
        }

        // Set an achievement to arbitrary progress, from 0 to 100.
        public static void SetProgress(double progression, string achievementId)
        {
            // Clamps the value into 0..100, so 150 becomes 100 and -5 becomes 0.
            progression = System.Math.Max(0, System.Math.Min(100.0, progression));
            AchievementGroup group = AchievementConfiguration.GetGroup(achievementId);
            // Unknown ids are ignored without an error.
            if (group == null)
            {
                return;
            }

            for (int i = 0; i < group.ImplementationGroups.Length; i++)
            {
                Type type = group.ImplementationGroups[i].ReporterType;

                string platformSpecificId = group.ImplementationGroups[i].Id;
                AchievementCachedReporter reporter;
                // One reporter per type, shared across all achievements, so its queue and
                // high-water marks cover every id it posts.
                if (!posterLookup.TryGetValue(type, out reporter))
                {
                    reporter = new AchievementCachedReporter((IAchievementProgressReporter)Activator.CreateInstance(type));
                    posterLookup[type] = reporter;
                }
				
                reporter.Progress(progression, platformSpecificId);
            }
        }
    }
}
