// The first scene's progress part: the profile's progress tracker, the patch tracker starter and
// the tutorial managers.
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		/// <summary>
		/// Run by Build after the designer part and before the services part, so these objects
		/// exist before the mode trackers and the HUD are added.
		/// </summary>
		static partial void BuildTrackers()
		{
			new GameObject("ProfileProgressTracker").AddComponent<ProfileProgressTracker>();

			// The object stays inactive while its fields are set, so the starter's Awake and
			// OnEnable run only at activation, once the prefab and chapter list are in place.
			GameObject patches = new GameObject("PatchTrackerStarter");
			patches.SetActive(false);
			PatchTrackerStarter starter = patches.AddComponent<PatchTrackerStarter>();
			Set(starter, "patchPrefab", Resources.Load("PatchNotifier"));
			Set(starter, "trackAfterTutorialChaptersCompleted", new[] { "Gameplay" });
			patches.SetActive(true);

			GameObject tutorials = new GameObject("TutorialManager");
			tutorials.tag = "TutorialManager";
			// Kept inactive for the same reason: the manager first wakes with its tutorial UI
			// prefab already set.
			tutorials.SetActive(false);
			Set(tutorials.AddComponent<TutorialManager>(), "tutorialUIPrefab", Resources.Load("TutorialUI"));
			tutorials.SetActive(true);
			new GameObject("FlightTutorialSceneManager").AddComponent<FlightTutorialSceneManager>().tag = "FlightTutorialSceneManager";

			// Analytics and push registration follow the game from its start.
			GameObject analytics = new GameObject("Analytics");
			// All eleven components share the one Analytics object and are added in this order.
			foreach (System.Type tracker in new[] { typeof(FlurryBlackHoleTracker), typeof(FlurryDesignerTracker), typeof(FlurryExploreTracker), typeof(FlurryJourneyTracker), typeof(FlurryPauseApplicationTracker), typeof(FlurryProfileTracker), typeof(FlurryQuitApplicationTracker), typeof(FlurryStatTracker), typeof(FlurryStylizeTracker), typeof(FlurryUpgradeTracker), typeof(NotificationRegistrar) })
			{
				analytics.AddComponent(tracker);
			}
		}
	}
}
