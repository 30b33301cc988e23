/*
 * Checks the flight screen's hand layout and its HUD warnings, reached through the real menus.
 * TapASystem builds the scene and registers two accounts in turn, so the second player's galaxy
 * map has the first one's system. It then marks the given tutorials done, presses Play and taps
 * the first system icon. It is internal so other test classes can start the same way. Dispose logs
 * out afterwards.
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
	public class GameScreenTests : IDisposable
	{
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		private static ShipHandle Ship { get { return Hub.Ship.Instance; } }

		/// <summary>
		/// A newly registered player with these tutorials done, on the galaxy map, taps a system.
		/// </summary>
		internal static void TapASystem(params string[] tutorialsCompleted)
		{
			GameScene.Build();
			// Another player's saved system is on the map.
			for (int i = 0; i < 2; i++)
			{
				InterstellarProfileManager.Logout(true);
				LoginResult result = null;
				InterstellarProfileManager.RegisterEmail(Guid.NewGuid().ToString("N") + "@example.com", Password, "Ann", (error, login) => result = login);
				Wait(() => result != null);
			}
			// Set on the save of the last registered account, which is the one that presses Play.
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = tutorialsCompleted;
			EngineLoop.RunFor(0.5f);
			Click("Play");
			TapASystemOnTheMap();
		}

		private static void TapASystemOnTheMap()
		{
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Wait(() => spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().Any());
			EngineLoop.RunFor(1.5f);
			Tap(spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().First().Locator.position);
		}

		private static bool Shown(string name)
		{
			return GameObject.Find(name) != null;
		}

		[Fact]
		public void TheFlightScreenLaysOutItsControlsForTheHandChosenInTheSettings()
		{
			TapASystem("Designer", "Gameplay");
			Wait(() => GameScene.Main.Current is StateMainGame);
			Assert.True(Shown("RightHanded"));
			Assert.False(Shown("LeftHanded"));

			foreach (string hand in new[] { "Left", "Right" })
			{
				Click("PauseButton");
				Click("Settings");
				Click("Settings" + hand + "Handed");
				Click("ScreenPauseSettingsBack");
				Click("Resume");
				// Zoom sits under the chosen hand's container, so its parent's name shows which
				// layout is live; the loop ends on Right, leaving LeftHanded hidden.
				Assert.Equal(hand + "Handed", GameObject.Find("Zoom").transform.parent.name);
			}
			Assert.False(Shown("LeftHanded"));
		}

		[Fact]
		public void TheHudWarnsOfLowPowerAndLeavingTheBounds()
		{
			TapASystem("Designer", "Gameplay");
			Wait(() => GameScene.Main.Current is StateMainGame);
			EngineLoop.Step();
			Launch();
			EngineLoop.RunFor(1f);
			Assert.False(Shown("LowFuel"));
			Assert.False(Shown("OutOfBoundsWarning"));

			Ship.shipCargo.Solar.Withdraw(Ship.shipCargo.Solar.Amount);
			// An empty solar store and 60 percent of the fuel withdrawn must show LowFuel after
			// one step.
			Ship.shipCargo.Fuel.Withdraw(Ship.shipCargo.Fuel.Amount * 0.6f);
			EngineLoop.Step();
			Assert.True(Shown("LowFuel"));

			// Moves the ship to 5000 units from the origin along its current direction from it,
			// far beyond the bounds.
			Ship.shipPhysics.Translate(Ship.shipPhysics.position.normalized * 5000f);
			EngineLoop.RunFor(0.2f);
			Assert.True(Shown("OutOfBoundsWarning"));
		}
	}
}
