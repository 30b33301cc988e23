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
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		private static ShipHandle Ship { get { return Hub.Ship.Instance; } }

		private static BlackholeGameManager Blackhole { get { return Hub.Game.BlackholeGameManager; } }

		/// <summary>
		/// Drags behind the ship while the slingshot holds time, then lets go.
		/// </summary>
		private static void Launch()
		{
			EngineLoop.Step();
			Vector3 behind = Camera.main.WorldToScreenPoint((Ship.shipPhysics.position - Ship.shipPhysics.velocity.normalized * 30f).x0y());
			Device.Apply(new[] { "hold", behind.x.ToString(), behind.y.ToString(), "0.5" });
		}

		private static void FlyIntoExit()
		{
			Ship.shipPhysics.Translate(Hub.SolarSystem.ExitSpawner.SystemExitInstance.transform.position.xz() - Ship.shipPhysics.position);
			EngineLoop.RunFor(0.5f);
		}

		[Fact]
		public void AJourneyFromTheGalaxyMapLeadsThroughItsSystemsToTheResultAndPaysItsReward()
		{
			GameScene.Build();
			for (int i = 0; i < 6; i++)
			{
				InterstellarProfileManager.Logout(true);
				Register();
			}
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
			List<string> exceptions = new List<string>();
			Application.LogCallback logged = (text, trace, type) => exceptions.AddRange(type == LogType.Exception ? new[] { text } : new string[0]);
			Application.logMessageReceived += logged;
			Click("Play");
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Wait(() => spawner.SpawnedIcons.OfType<JourneyGalaxyMapIcon>().Any());
			EngineLoop.RunFor(1.5f);
			int researchPoints = InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints;

			Click("GalaxyMapRandomJourney");
			Wait(() => GameScene.Main.Current is StateMainJourneyOverview);
			JourneyData journey = JourneyManager.currentJourney;
			List<string> stops = new List<string>();
			while (GameScene.Main.Current is StateMainJourneyOverview)
			{
				JourneyData.JourneyEntry entry = JourneyManager.currentJourneyEntry.Value;
				Click("JourneyContinue");
				Wait(() => GameScene.Main.Current is StateMainGame || GameScene.Main.Current is StateMainBlackholeMinigame);
				stops.Add(entry.isBlackHole ? "blackhole" : Hub.Game.GameManager.CurrentSolarSystem.Id);
				Assert.Equal(entry.isBlackHole, GameScene.Main.Current is StateMainBlackholeMinigame);
				Launch();
				Wait(() => Hub.SolarSystem.ExitSpawner.SystemExitInstance != null);
				if (entry.isBlackHole)
				{
					EngineLoop.Step();
					Assert.Equal("The wormhole is open: fly through it!", Label("OpenWormhole"));
				}
				FlyIntoExit();
				Wait(() => !(GameScene.Main.Current is StateMainGame || GameScene.Main.Current is StateMainBlackholeMinigame));
			}

			Assert.IsType<StateMainJourneyResult>(GameScene.Main.Current);
			Assert.Equal(Enumerable.Range(0, 5).Select(i => i == journey.BlackholeIndex ? "blackhole" : journey.SystemIds[i]), stops);
			Assert.Equal(researchPoints + journey.Reward, InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints);
			Func<string, string> shown = label => GameObject.Find("ScreenMainJourneyResult").transform.Find(label).GetComponent<UILabel>().localizedText;
			Func<TimeSpan, string> time = span => span.Days + "d " + span.ToString(@"hh\:mm\:ss");
			Assert.Equal(JourneyManager.ResearchPoints + " research points", shown("ResearchPoints"));
			Assert.True(JourneyManager.ResearchPoints >= journey.Reward && JourneyManager.LocalTime.TotalSeconds > 10 && JourneyManager.EarthTime >= JourneyManager.LocalTime);
			Assert.Equal("Local time " + time(JourneyManager.LocalTime), shown("LocalTime"));
			Assert.Equal("Earth time " + time(JourneyManager.EarthTime), shown("EarthTime"));
			Application.logMessageReceived -= logged;
			Assert.Empty(exceptions);
			Click("JourneyResultContinue");
			Assert.IsType<StateMainGalaxyMap>(GameScene.Main.Current);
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
			Wait(() => failed == 1);
			Assert.Null(Hub.SolarSystem.ExitSpawner.SystemExitInstance);
			Assert.Equal(1, finished);
		}
	}
}
