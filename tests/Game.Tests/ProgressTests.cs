using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ProgressTests
	{
		[Fact]
		public void ExploringASystemCountsInTheSavesStats()
		{
			GameScene.Build();
			TrackingData stats = InterstellarProfileManager.CurrentSaveGame.GameData.Stats;
			int started = stats.NumberOfSystemsStarted;

			ExploreManager.Explore(new BasicSolarSystemData { Id = "1" });

			Assert.Equal(started + 1, stats.NumberOfSystemsStarted);
		}

		[Fact]
		public void APatchUnlocksOnceItsTrackerReachesItsAmount()
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			Hub.Game.CompletedTutorial("Gameplay");
			EngineLoop.RunFor(0.1f);
			List<string> unlocked = new List<string>();
			GameEvents.Subscribe<PatchUnlockedEvent>(evt => unlocked.Add(evt.PatchId));
			PatchUnlockable moonMaker = PatchesLibrary.GetPatch("MoonMaker");
			SystemBodyLibrary.Info moon = SystemBodyLibrary.GetBodyOfType(SystemBodyLibrary.Type.Moon);

			for (int i = 0; i < moonMaker.RequiredAmount - 1; i++)
			{
				GameEvents.Invoke(new AddBodyEvent(new SystemBodyData { metaInfo = moon }, false));
			}
			Assert.True(moonMaker.IsLocked());
			Assert.Empty(unlocked);

			GameEvents.Invoke(new AddBodyEvent(new SystemBodyData { metaInfo = moon }, false));
			GameEvents.Invoke(new AddBodyEvent(new SystemBodyData { metaInfo = moon }, false));

			Assert.False(moonMaker.IsLocked());
			Assert.Equal(new[] { "MoonMaker" }, unlocked);
			Assert.Equal(moonMaker.RequiredAmount, InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch("MoonMaker").Progress);
		}
	}
}
