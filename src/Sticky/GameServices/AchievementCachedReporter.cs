/*
 * Wraps an achievement progress reporter so that only one report is in flight at a time. A value
 * is sent only when it is higher than the best progress already confirmed for that ID. Calls made
 * while a report is pending are stacked, and as each report finishes, the most recently stacked
 * one is sent next.
 */
using System;
using System.Collections.Generic;

namespace Sticky.GameServices
{
    public class AchievementCachedReporter
    {
        public struct AchievementPostData
        {
            public AchievementPostData(double progress, string id)
            {
                Progress = progress;
                Id = id;
            }

            public double Progress;
            public string Id;
        }

        private IAchievementProgressReporter reporter;
        private bool posting;
        private Dictionary<string, double> highestProgressLookup = new Dictionary<string, double>();
        /// <summary>
        /// Being a stack, pending reports go out newest first. If 30 and then 60 are stacked while
        /// busy, 60 is sent; once it succeeds, 30 is skipped because it is not higher.
        /// </summary>
        private Stack<AchievementPostData> postDataStack = new Stack<AchievementPostData>();

        public AchievementCachedReporter(IAchievementProgressReporter reporter)
        {
            this.reporter = reporter;
        }

        public void Progress(double progress, string id)
        {
            AchievementPostData data = new AchievementPostData(progress, id);
            if (!posting)
            {
                SendProgress(data);
            }
            else
            {
                postDataStack.Push(data);
            }
        }

        private void SendProgress(AchievementPostData data)
        {
            posting = true;
			
			double achievementProgression;
            if (!highestProgressLookup.TryGetValue(data.Id, out achievementProgression) ||
                achievementProgression < data.Progress)
            {
                // Recorded once the report succeeds, so a failed one is sent again on the next call.
                reporter.Progress(data.Progress, data.Id, success =>
                {
                    if (success)
                    {
                        highestProgressLookup[data.Id] = data.Progress;
                    }
                    ProgressReported(success);
                });
            }
            else
            {
                // A skipped report still goes through ProgressReported, so the next stacked item
                // gets sent.
                ProgressReported(false);
            }
        }

        private void ProgressReported(bool success)
        {
            posting = false;
            if (postDataStack.Count > 0)
            {
                // Draining recurses through SendProgress. When a reporter calls back at once, the
                // whole stack empties within one call chain.
                SendProgress(postDataStack.Pop());
            }
        }
    }
}
