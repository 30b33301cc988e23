/*
 * Checks the ship, patches and settings screens: buying upgrades with research points, saving a
 * ship style, lighting unlocked patches and keeping the chosen hand in PlayerPrefs. Purchases and
 * styles are checked both in the local save and in the game data loaded back from the web service
 * through Saved. The local Register logs out first and then calls Play.Register, so each call
 * creates a new player.
 */
using System;
using System.Linq;
using GUINodes;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class ShipScreensTests : IDisposable
	{
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		/// <summary>
		/// Read at each use, so it always follows the current save game.
		/// </summary>
		private static GameData Save { get { return InterstellarProfileManager.CurrentSaveGame.GameData; } }

		private static void Register(string name)
		{
			InterstellarProfileManager.Logout(true);
			Play.Register(name: name);
		}

		/// <summary>
		/// A registered player past the tutorials, on the galaxy map.
		/// </summary>
		private static void StartOnGalaxyMap()
		{
			Save.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
		}

		private static void OpenShipMenu(int researchPoints)
		{
			GameScene.Build();
			Register("Ann");
			// Points are set before the screens open, so the upgrade screen sees this balance.
			Save.Resources.ResearchPoints = researchPoints;
			StartOnGalaxyMap();
			Click("GalaxyMapMySolarSystem");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
			Click("MySolarSystemShip");
			Assert.IsType<StateMainShipMenu>(GameScene.Main.Current);
		}

		private static GameData Saved()
		{
			GameData saved = null;
			// Loads the game data back from the web service; Wait polls until the callback has
			// filled it.
			WebService.WebServiceClient.LoadGameData(InterstellarProfileManager.CurrentSaveGame.Profile.Id, (error, data) => saved = data);
			Wait(() => saved != null);
			return saved;
		}

		private static int Level(GameData data, ShipUpgradeType type)
		{
			// First throws when the data holds no upgrade of that type.
			return data.Ship.Upgrades.First(upgrade => upgrade.Type == type).Level;
		}

		[Fact]
		public void BuyingAnUpgradeSpendsResearchPointsUntilTheyRunShort()
		{
			OpenShipMenu(120);
			Click("ShipMenuUpgrades");
			Assert.IsType<StateMainShipUpgrade>(GameScene.Main.Current);

			Click("ShipUpgradeFuelBuy");
			Assert.Equal(1, Level(Save, ShipUpgradeType.Fuel));
			// The first fuel level takes 120 down to 70, a cost of 50, and the same values must be
			// on the server.
			Assert.Equal(70, Save.Resources.ResearchPoints);
			GameData saved = Saved();
			Assert.Equal(1, Level(saved, ShipUpgradeType.Fuel));
			Assert.Equal(70, saved.Resources.ResearchPoints);

			// The next level costs 150: the button offers no purchase and a purchase is refused.
			Assert.False(GameScene.Click("ShipUpgradeFuelBuy"));
			Assert.NotNull(GameObject.Find("ShipUpgradeFuelNotEnough"));
			// Only the fuel upgrade turns into the not-enough marker; the engine upgrade is still
			// offered.
			Assert.NotNull(GameObject.Find("ShipUpgradeEngineBuy"));
			// Calling PurchaseUpgrade directly skips the button, so unchanged level and points
			// show the purchase itself checks the cost.
			GameObject.Find("ShipUpgradeFuel").GetComponent<ShipUpgradeButton>().PurchaseUpgrade();
			Assert.Equal(1, Level(Save, ShipUpgradeType.Fuel));
			Assert.Equal(70, Save.Resources.ResearchPoints);

			Click("ShipUpgradeBack");
			Assert.IsType<StateMainShipMenu>(GameScene.Main.Current);
		}

		[Fact]
		public void AChosenShipStyleIsSaved()
		{
			OpenShipMenu(0);
			Click("ShipMenuStylize");
			Assert.IsType<StateMainShipStylize>(GameScene.Main.Current);

			Click("ShipStylizeStyle3");
			Assert.Equal(ShipStyleType.Style3, Hub.Ship.Style.CurrentStyle);
			Assert.Equal(ShipStyleType.Style3, Saved().Ship.Style);
		}

		[Fact]
		public void ThePatchGalleryLightsTheUnlockedPatches()
		{
			GameScene.Build();
			Register("Ann");
			// Unlocked before opening the gallery, so exactly this patch must be active among all
			// library patches.
			PatchesLibrary.GetPatch("Explorer").Unlock();
			EngineLoop.RunFor(0.5f);

			Click("PauseButton");
			Click("Patches");

			PatchObject[] patches = GameObject.Find("Grid").GetComponentsInChildren<PatchObject>();
			Assert.Equal(PatchesLibrary.Patches.Length, patches.Length);
			Assert.Equal(new[] { "Explorer" }, patches.Where(patch => patch.IsActive).Select(patch => patch.PatchTitle.value.Value));
			Assert.Equal("Explorer", GameObject.Find("ScreenPausePatches").transform.Find("ActivePatch/Title").GetComponent<UILabel>().text.Value);
			// Showing the gallery clears the patch's new flag.
			Assert.False(Save.GetPatch("Explorer").IsNew);

			// A second visit counts the earned patch once.
			Click("ScreenPausePatchesBack");
			Click("Patches");
			// The count reads "1 of N", not 2, after returning to the gallery.
			Assert.Equal("1 of " + PatchesLibrary.Patches.Length + " patches", Label("PatchesAchieved"));
		}

		[Fact]
		public void TheChosenHandIsKeptInPlayerPrefs()
		{
			GameScene.Build();
			EngineLoop.RunFor(0.5f);
			Click("PauseButton");
			Click("Settings");

			Click("SettingsLeftHanded");
			// The left hand is stored as 1, the right as 0.
			Assert.Equal(1, PlayerPrefs.GetInt("rightlefthanded"));
			Assert.Equal(Options.HandedOptions.Hand.LEFT, new Options.HandedOptions().Value);
			Assert.NotNull(GameObject.Find("LeftHandedChosen"));
			Assert.Null(GameObject.Find("RightHandedChosen"));

			Click("SettingsRightHanded");
			Assert.Equal(0, PlayerPrefs.GetInt("rightlefthanded"));
		}

		[Fact]
		public void AHandChosenAfterASceneChangeLeavesTheEarlierScenesControlsAlone()
		{
			GameScene.Build();
			EngineLoop.RunFor(0.5f);
			Click("PauseButton");
			Click("Settings");
			Click("SettingsRightHanded");
			// Keeps the earlier scene's left-hand marker to check a later scene's choice does not
			// reach it.
			GameObject earlierLeft = GameObject.Find("Handedness").transform.Find("LeftHandedChosen").gameObject;

			GameScene.Build();
			EngineLoop.RunFor(0.5f);
			Click("PauseButton");
			Click("Settings");
			Click("SettingsLeftHanded");
			// Read right after choosing left in the new scene, before switching back, so it
			// reflects that choice.
			bool shown = earlierLeft.activeSelf;
			Click("SettingsRightHanded");
			Assert.False(shown);
		}
	}
}
