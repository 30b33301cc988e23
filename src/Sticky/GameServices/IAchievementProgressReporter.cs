/*
 * Contract for reporting achievement progress, with success or failure passed to a callback.
 */
using System;

namespace Sticky.GameServices
{
	public interface IAchievementProgressReporter
	{
		void Progress(double progress, string achievementId, Action<bool> callback);
	}
}
