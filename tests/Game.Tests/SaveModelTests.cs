/*
 * Checks that a save game survives a JSON round trip under its short keys, that GetPatch adds a
 * missing patch only once, and the SLinq helpers the game relies on. The assembly attribute turns
 * off parallel test runs for the whole test assembly, because tests share static state such as the
 * current save game, the built scene and PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using SLinq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class SaveModelTests
	{
		/// <summary>
		/// A minimal IWeighted so WeightedRandom can be fed chosen weights.
		/// </summary>
		private class Weighted : IWeighted
		{
			public float Weight { get; set; }
		}

		[Fact]
		public void SaveGameSurvivesJsonRoundTripWithItsKeys()
		{
			var save = new SaveGame
			{
				Profile = new InterstellarProfile { Id = "42", SolarSystemId = "7" },
				GameData = new GameData(),
				BasicSystemData = new BasicSolarSystemData { Id = "7", OwnerId = "42", Link = "http://127.0.0.1/s/7" },
				SystemData = new SolarSystemData { Name = "Sol" },
			};
			save.GameData.Resources.AddResource(ResourceType.ResearchPoints, 12);
			save.GameData.DistanceTravelled = 3.5f;
			save.GameData.TutorialsCompleted = new[] { "Designer" };
			save.GameData.Patches = new[] { new PatchData { Id = "p1", Progress = 0.5f } };
			save.GameData.Stats.NumberOfOrbits = 3;

			string json = JSON.ToJson(save, false);
			// The JSON must hold the short keys "p", "rp" and "tuts", so these serialized names
			// are pinned by this test.
			Assert.Contains("\"p\"", json);
			Assert.Contains("\"rp\"", json);
			Assert.Contains("\"tuts\"", json);

			SaveGame loaded = JSON.ToObject<SaveGame>(json);
			Assert.Equal("42", loaded.Profile.Id);
			Assert.Equal("7", loaded.BasicSystemData.Id);
			Assert.Equal("Sol", loaded.SystemData.Name);
			Assert.Equal(12, loaded.GameData.Resources.ResearchPoints);
			// Only research points were added, yet Experience is expected to read 12 after loading
			// as well.
			Assert.Equal(12, loaded.GameData.Resources.Experience);
			Assert.Equal(3.5f, loaded.GameData.DistanceTravelled);
			Assert.Equal(new[] { "Designer" }, loaded.GameData.TutorialsCompleted);
			Assert.Equal(0.5f, loaded.GameData.Patches[0].Progress);
			Assert.Equal(3, loaded.GameData.Stats.NumberOfOrbits);
			Assert.Equal(save.GameData.Ship.Upgrades.Length, loaded.GameData.Ship.Upgrades.Length);
		}

		[Fact]
		public void GetPatchAddsAMissingPatchOnce()
		{
			GameData data = InterstellarProfileManager.CurrentSaveGame.GameData;
			// An empty array forces GetPatch to create the patch; the second call goes through the
			// manager again, and Same plus Single show the patch was stored, not built anew.
			data.Patches = new PatchData[0];

			PatchData first = data.GetPatch("comet");
			PatchData again = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch("comet");

			Assert.Same(first, again);
			Assert.Single(InterstellarProfileManager.CurrentSaveGame.GameData.Patches);
		}

		[Fact]
		public void SLinqRulesTheGameRestsOn()
		{
			Assert.ThrowsAny<Exception>(() => new int[0].First());
			// Best picks the element with the smallest key, "b" with length 1, and returns null on
			// an empty sequence, while First on an empty array throws.
			Assert.Equal("b", new[] { "ccc", "b", "dd" }.Best(s => s.Length));
			Assert.Null(new string[0].Best(s => s.Length));

			var zero = new Weighted { Weight = 0f };
			var items = new List<Weighted> { zero, new Weighted { Weight = 1f }, new Weighted { Weight = 2f } };
			// Over 200 draws the weight-zero item is never picked.
			for (int i = 0; i < 200; i++)
			{
				Assert.NotSame(zero, items.WeightedRandom());
			}
		}
	}
}
