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
			PatchUnlockable moonMaker = PatchesLibrary.GetPatch("MoonMaker");
			// Three moons of 3 research points each.
			Play.OpenDesigner(9);
			List<string> unlocked = new List<string>();
			GameEvents.Subscribe<PatchUnlockedEvent>(evt => unlocked.Add(evt.PatchId));
			Play.Do("tap", "RockPlanet_V1");

			// Each moon added to the planet and bought, then its ring selected to add the next.
			for (int i = 0; i < moonMaker.RequiredAmount - 1; i++)
			{
				Play.Click("AddMoon");
				Play.Click("BodyApply");
			}
			Assert.True(moonMaker.IsLocked());
			Assert.Empty(unlocked);

			Play.Click("AddMoon");
			Play.Click("BodyApply");

			Assert.False(moonMaker.IsLocked());
			Assert.Equal(new[] { "MoonMaker" }, unlocked);
			Assert.Equal(moonMaker.RequiredAmount, InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch("MoonMaker").Progress);

			// Its notice comes in, then goes after its delay.
			Transform notice = Object.FindObjectOfType<PatchNotifier>().transform.Find("Window");
			Assert.NotEqual(Vector3.zero, notice.localScale);
			EngineLoop.RunFor(6f);
			Assert.Equal(Vector3.zero, notice.localScale);
		}
	}
}
