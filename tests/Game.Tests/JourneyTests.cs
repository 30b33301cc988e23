/*
 * Plays journeys and the blackhole minigame end to end and checks their flow, rewards and
 * tracking. StartARandomJourney builds the scene and registers six accounts, so five other systems
 * are on the service. It hooks Logged into Application.logMessageReceived and starts a random
 * journey from the map. From then on, logs and exceptions collect everything the game logs.
 * FlyThroughTheStop leaves every stop the same way, system or blackhole. Dispose detaches the
 * handler, cancels any journey and logs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GUINodes;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class JourneyTests : IDisposable
	{
		private readonly List<string> logs = new List<string>();

		private readonly List<string> exceptions = new List<string>();

		/// <summary>
		/// Exceptions get their own list so a test can assert none occurred while other lines stay
		/// searchable by text.
		/// </summary>
		private void Logged(string text, string stackTrace, LogType type)
		{
			(type == LogType.Exception ? exceptions : logs).Add(text);
		}

		public void Dispose()
		{
			Application.logMessageReceived -= Logged;
			JourneyManager.CancelJourney();
			InterstellarProfileManager.Logout(true);
		}

		private static ShipHandle Ship { get { return Hub.Ship.Instance; } }

		private static BlackholeGameManager Blackhole { get { return Hub.Game.BlackholeGameManager; } }

		private static void FlyIntoExit()
		{
			// Translating by the difference puts the ship exactly on the exit's flight-plane
			// position.
			Ship.shipPhysics.Translate(Hub.SolarSystem.ExitSpawner.SystemExitInstance.transform.position.xz() - Ship.shipPhysics.position);
			EngineLoop.RunFor(0.5f);
		}

		/// <summary>
		/// The ship launched and flown into the stop's exit once it opens; the stop is left.
		/// </summary>
		private static void FlyThroughTheStop()
		{
			Launch();
			Wait(() => Hub.SolarSystem.ExitSpawner.SystemExitInstance != null);
			if (GameScene.Main.Current is StateMainBlackholeMinigame)
			{
				// One step lets the blackhole screen draw its open-wormhole label after the exit
				// appears.
				EngineLoop.Step();
				Assert.Equal("The wormhole is open: fly through it!", Label("OpenWormhole"));
			}
			FlyIntoExit();
			// Done once the main state has left both flight states, whether for the next overview
			// or the result.
			Wait(() => !(GameScene.Main.Current is StateMainGame || GameScene.Main.Current is StateMainBlackholeMinigame));
		}

		/// <summary>
		/// A player past the tutorials, with five other players' systems on the service, starts a
		/// random journey from the galaxy map; what the game logs from then on is kept.
		/// </summary>
		private void StartARandomJourney()
		{
			GameScene.Build();
			Application.logMessageReceived += Logged;
			for (int i = 0; i < 6; i++)
			{
				InterstellarProfileManager.Logout(true);
				Register();
			}
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
			Click("Play");
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Wait(() => spawner.SpawnedIcons.OfType<JourneyGalaxyMapIcon>().Any());
			EngineLoop.RunFor(1.5f);
			Click("GalaxyMapRandomJourney");
			Wait(() => GameScene.Main.Current is StateMainJourneyOverview);
		}

		[Fact]
		public void AJourneyFromTheGalaxyMapLeadsThroughItsSystemsToTheResultAndPaysItsReward()
		{
			StartARandomJourney();
			int researchPoints = InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints;
			JourneyData journey = JourneyManager.currentJourney;
			List<string> stops = new List<string>();
			// Each pass records the stop entered, the system id or blackhole, and checks the main
			// state matches the entry's kind; the loop ends when the journey reaches its result.
			while (GameScene.Main.Current is StateMainJourneyOverview)
			{
				JourneyData.JourneyEntry entry = JourneyManager.currentJourneyEntry.Value;
				Click("JourneyContinue");
				Wait(() => GameScene.Main.Current is StateMainGame || GameScene.Main.Current is StateMainBlackholeMinigame);
				stops.Add(entry.isBlackHole ? "blackhole" : Hub.Game.GameManager.CurrentSolarSystem.Id);
				Assert.Equal(entry.isBlackHole, GameScene.Main.Current is StateMainBlackholeMinigame);
				FlyThroughTheStop();
			}

			Assert.IsType<StateMainJourneyResult>(GameScene.Main.Current);
			// Five stops, with blackhole at BlackholeIndex and the journey's system ids elsewhere,
			// in order.
			Assert.Equal(Enumerable.Range(0, 5).Select(i => i == journey.BlackholeIndex ? "blackhole" : journey.SystemIds[i]), stops);
			Assert.Equal(researchPoints + journey.Reward, InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints);
			Func<string, string> shown = label => GameObject.Find("ScreenMainJourneyResult").transform.Find(label).GetComponent<UILabel>().localizedText;
			// Formats as days then hh:mm:ss, e.g. 1 day, 2 h, 3 min, 4 s gives 1d 02:03:04.
			Func<TimeSpan, string> time = span => span.Days + "d " + span.ToString(@"hh\:mm\:ss");
			Assert.Equal(JourneyManager.ResearchPoints + " research points", shown("ResearchPoints"));
			Assert.True(JourneyManager.ResearchPoints >= journey.Reward && JourneyManager.LocalTime.TotalSeconds > 10 && JourneyManager.EarthTime >= JourneyManager.LocalTime);
			Assert.Equal("Local time " + time(JourneyManager.LocalTime), shown("LocalTime"));
			Assert.Equal("Earth time " + time(JourneyManager.EarthTime), shown("EarthTime"));
			Assert.Empty(exceptions);
			Click("JourneyResultContinue");
			Assert.IsType<StateMainGalaxyMap>(GameScene.Main.Current);
		}

		[Fact]
		public void AFailInAJourneysBlackholeStartsTheRunOverAsOneMinigameWithOneFail()
		{
			UnityEngine.Random.seed = 1;
			StartARandomJourney();
			while (!JourneyManager.currentJourneyEntry.Value.isBlackHole)
			{
				Click("JourneyContinue");
				Wait(() => GameScene.Main.Current is StateMainGame);
				FlyThroughTheStop();
			}
			Click("JourneyContinue");
			Wait(() => GameScene.Main.Current is StateMainBlackholeMinigame);
			Launch();
			// Moving onto the blackhole's single body loses the ship; the death is counted and the
			// run restarts with a new ship.
			Ship.shipPhysics.Translate(Hub.SolarSystem.Instance.bodies.Single().position - Ship.shipPhysics.position);
			TrackingData stats = InterstellarProfileManager.CurrentSaveGame.GameData.Stats;
			Wait(() => stats.NumberOfBlackholesDeaths == 1);
			// The run starts over with a new ship.
			Wait(() => Ship != null && Ship.shipObject != null);
			FlyThroughTheStop();

			// Started, deaths and completed are each 1, so the restart is not counted as a new
			// minigame, and the success line ends with Fails=1.
			Assert.Equal(new[] { 1, 1, 1 }, new[] { stats.NumberOfBlackholesStarted, stats.NumberOfBlackholesDeaths, stats.NumberOfBlackholesCompleted });
			Assert.Single(logs, text => text.StartsWith("[Flurry] Black Hole Start"));
			Assert.Single(logs, text => text.StartsWith("[Flurry] Black Hole Success") && text.EndsWith("Fails=1"));
			Assert.Empty(exceptions);
		}

		[Fact]
		public void TheBlackholeExitOpensAfterTheDifficultysTimeReachingItFinishesAndLosingTheShipFails()
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			EngineLoop.RunFor(0.5f);
			int finished = 0, failed = 0;
			Blackhole.BlackholeMinigameFinished += () => finished++;
			Blackhole.BlackholeMinigameFailed += () => failed++;

			Blackhole.BeginGame(BlackholeGameManager.Difficulty.Medium);
			Launch();
			// Cancelling the launch velocity keeps the ship still while waiting; on Medium the
			// exit must open 44.5 to 45.5 seconds after the start.
			Ship.shipPhysics.ApplyForceOnce(-Ship.shipPhysics.velocity);
			float start = Time.time;
			Wait(() => Hub.SolarSystem.ExitSpawner.SystemExitInstance != null);
			Assert.InRange(Time.time - start, 44.5f, 45.5f);
			FlyIntoExit();
			Assert.Equal(1, finished);
			Assert.Null(Hub.Ship.Instance);

			Blackhole.BeginGame(BlackholeGameManager.Difficulty.Medium);
			Launch();
			Ship.shipPhysics.Translate(Hub.SolarSystem.Instance.bodies.Single().position - Ship.shipPhysics.position);
			// Losing the ship fires the failure once, removes the exit and adds no finish.
			Wait(() => failed == 1);
			Assert.Null(Hub.SolarSystem.ExitSpawner.SystemExitInstance);
			Assert.Equal(1, finished);
		}
	}
}
