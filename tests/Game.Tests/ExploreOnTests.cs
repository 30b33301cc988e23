using System;
using System.Linq;
using GUINodes;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class ExploreOnTests : IDisposable
	{
		public void Dispose()
		{
			ParameterGetter.Parameters = new string[0];
			JourneyManager.CancelJourney();
			InterstellarProfileManager.Logout(true);
		}

		private static ShipHandle Ship { get { return Hub.Ship.Instance; } }

		private static bool Flying { get { return Ship != null && Ship.shipObject != null; } }

		private static BasicSolarSystemData Explored { get { return Hub.Game.GameManager.CurrentSolarSystem; } }

		private static void Hold(Vector3 world, float seconds)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			Device.Apply(new[] { "hold", screen.x.ToString(), screen.y.ToString(), seconds.ToString() });
		}

		/// <summary>
		/// A newly registered player, after another one who saved a system, has done the tutorials.
		/// </summary>
		private static void StartRegistered()
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			Register();
			InterstellarProfileManager.Logout(true);
			Register();
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
		}

		/// <summary>
		/// As StartRegistered, with more players after the first, in a service of its own whose
		/// systems are drawn the same in every run.
		/// </summary>
		private static void StartRegisteredInAServiceOfItsOwn(int morePlayers)
		{
			GameScene.Server = GameServer.Start(0, null, 1);
			Configuration.WebServiceUrl = GameScene.Server.Url;
			UnityEngine.Random.seed = 1;
			StartRegistered();
			for (int i = 0; i < morePlayers; i++)
			{
				InterstellarProfileManager.Logout(true);
				Register();
			}
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
		}

		/// <summary>
		/// Registers a new player whose game data, saved, has this experience and so its level.
		/// </summary>
		private static string RegisterWithExperience(int experience)
		{
			InterstellarProfileManager.Logout(true);
			Register();
			InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience = experience;
			bool saved = false;
			InterstellarProfileManager.SaveGameData(InterstellarProfileManager.CurrentSaveGame.Profile, error => saved = true);
			Wait(() => saved);
			return InterstellarProfileManager.CurrentSaveGame.Profile.Id;
		}

		private static GalaxyMapSpawner PlayToTheMap()
		{
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Wait(() => spawner.SpawnedIcons.Any());
			EngineLoop.RunFor(1.5f);
			return spawner;
		}

		/// <summary>
		/// Taps another player's system on the map and waits, once the game runs, for the camera to
		/// come to the ship.
		/// </summary>
		private static void ExploreFromTheMap()
		{
			Hold(PlayToTheMap().SpawnedIcons.OfType<SystemGalaxyMapIcon>().First().transform.position, 0.1f);
			Wait(() => GameScene.Main.Current is StateMainGame);
			EngineLoop.RunFor(1f);
		}

		/// <summary>
		/// Drags behind the ship while the slingshot holds time, turned to launch it as near the mark
		/// as the slingshot lets, then lets go.
		/// </summary>
		private static void Launch(Vector2 mark)
		{
			Vector2 back = -Ship.shipPhysics.velocity.normalized;
			float aim = Mathf.Clamp(Math2D.GetSignedAngle(-back, mark - Ship.shipPhysics.position), -45f, 45f);
			float reach = 12f * Mathf.Max(1f, Camera.main.transform.position.y / 150f);
			Hold((Ship.shipPhysics.position + Math2D.Rotate(back, aim) * reach).x0y(), 0.5f);
		}

		private static void ZoomOut()
		{
			Click("Zoom");
			EngineLoop.RunFor(1f);
		}

		/// <summary>
		/// Steers the ship into the exit by holds, round the system's edge out of the planets' way, a
		/// short hold whenever it heads off its mark; a ship lost on the way is launched again.
		/// </summary>
		private static void FlyIntoTheExit()
		{
			SystemExit exit = Hub.SolarSystem.ExitSpawner.SystemExitInstance;
			for (int launch = 0; launch < 3 && exit != null; launch++)
			{
				Wait(() => Flying);
				Vector2 start = Ship.shipPhysics.position.normalized;
				float turn = Math2D.GetSignedAngle(start, exit.position);
				int legs = Mathf.CeilToInt(Mathf.Abs(turn) / 45f);
				Func<int, Vector2> mark = leg => leg == legs ? exit.position : Math2D.Rotate(start, turn * leg / legs) * 470f;
				Launch(mark(1));
				if (launch == 0)
				{
					ZoomOut();
				}
				for (int leg = 1; leg <= legs && Flying; leg++)
				{
					for (int i = 0; i < 300 && exit != null && Flying && (leg == legs || Vector2.Distance(Ship.shipPhysics.position, mark(leg)) > 100f); i++)
					{
						if (Vector2.Angle(Ship.shipPhysics.velocity, mark(leg) - Ship.shipPhysics.position) > (leg < legs ? 10f : 3f) || Ship.shipPhysics.velocity.magnitude < 15f)
						{
							Hold(mark(leg).x0y(), 0.4f);
						}
						else
						{
							EngineLoop.RunFor(0.5f);
						}
					}
				}
			}
			Assert.True(exit == null);
		}

		[Fact]
		public void LeavingASystemThroughItsExitExploresARandomSystemForThePlayersLevel()
		{
			GameScene.Build();
			string peer = RegisterWithExperience(1000);
			RegisterWithExperience(0);
			RegisterWithExperience(1000);
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
			ExploreFromTheMap();
			BasicSolarSystemData left = Explored;

			FlyIntoTheExit();
			Wait(() => GameScene.Main.Current is StateMainGame && Explored != left);

			Assert.Equal(peer, Explored.OwnerId);
			Assert.True(Ship.shipObject.activeInHierarchy);
		}

		[Fact]
		public void ADeathKeepsExploringTheSameSystemFromTheFirstStart()
		{
			UnityEngine.Random.seed = 1;
			StartRegistered();
			ExploreFromTheMap();
			BasicSolarSystemData system = Explored;
			Vector2 start = Ship.shipPhysics.position;
			Launch(Vector2.zero);
			ZoomOut();
			ShipHandle ship = Ship;

			for (int i = 0; i < 30 && ship.shipObject != null; i++)
			{
				Hold(Vector3.zero, 1f);
			}
			Assert.True(ship.shipObject == null);
			EngineLoop.RunFor(2.5f);

			Assert.IsType<StateMainGame>(GameScene.Main.Current);
			Assert.Same(system, Explored);
			Assert.True(Ship.shipObject.activeInHierarchy);
			Assert.True(Vector2.Distance(start, Ship.shipPhysics.position) < 50f);
		}

		[Fact]
		public void ASecondSystemExploredTimesItsOutOfPowerFromItsOwnStart()
		{
			// The map offers this test's systems alone, as are the ship's starts.
			StartRegisteredInAServiceOfItsOwn(1);
			Hub.SolarSystem.Spawner.SolarSystemSpawned += (data, owner) => UnityEngine.Random.seed = 1;
			ExploreFromTheMap();
			BasicSolarSystemData first = Explored;
			EngineLoop.RunFor(10f);
			QuitToTheMap();
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			EngineLoop.RunFor(1.5f);
			float started = Time.realtimeSinceStartup;
			Hold(spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().First(icon => icon.Data != first).transform.position, 0.1f);
			Wait(() => GameScene.Main.Current is StateMainGame && Explored != first);
			EngineLoop.RunFor(1f);
			string outOfPower = null;
			Application.LogCallback logged = (text, trace, type) => { if (text.StartsWith("[Flurry] Explore Out of Solar Power")) outOfPower = text; };
			Application.logMessageReceived += logged;
			try
			{
				Launch(Vector2.zero);
				Do("key", "UpArrow", "6");
			}
			finally
			{
				Application.logMessageReceived -= logged;
			}

			Assert.NotNull(outOfPower);
			float time = float.Parse(outOfPower.Substring(outOfPower.IndexOf("Time=") + 5));
			Assert.True(time <= Time.realtimeSinceStartup - started, outOfPower);
		}

		[Fact]
		public void AfterAGameTheMapRunsItsTimeWithTheShipInertAndAFailedLoadOffersRetry()
		{
			StartRegistered();
			BasicSolarSystemData shared = InterstellarProfileManager.CurrentSaveGame.Profile.BasicSolarSystem;
			ParameterGetter.Parameters = new[] { shared.Link.Substring(shared.Link.IndexOf('?') + 1) };
			GameScene.Build();
			Wait(() => GameScene.Main.Current is StateMainGame);
			EngineLoop.RunFor(1f);
			Launch(Vector2.zero);
			ShipHandle ship = Ship;
			string service = Configuration.WebServiceUrl;
			try
			{
				// The map's first load finds no service.
				Configuration.WebServiceUrl = "http://127.0.0.1:9/";
				Click("PauseButton");
				Click("Quit");
				Vector2 position = ship.shipPhysics.position;
				Hold(Vector3.zero, 2f);

				Assert.IsType<StateMainGalaxyMap>(GameScene.Main.Current);
				Assert.IsType<StatePopupConfirmCancel>(GameScene.Popup.Current);
				Assert.False(ship.shipObject.activeSelf);
				Assert.Equal(position, ship.shipPhysics.position);

				// The retry finds the map, but no service for the map's systems: retry is offered again.
				PopupScreen retry = ((PopupState)GameScene.Popup.Current).Screen;
				PopupRequest first = retry.Request;
				Configuration.WebServiceUrl = service;
				UICamera.Click(GameObject.Find("PopupConfirmCancelConfirm"));
				Configuration.WebServiceUrl = "http://127.0.0.1:9/";
				Wait(() => GameScene.Popup.Current is StatePopupConfirmCancel && retry.Request != first);
			}
			finally
			{
				Configuration.WebServiceUrl = service;
			}
			Click("PopupConfirmCancelConfirm");
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Wait(() => spawner.SpawnedIcons.Any());

			Click("GalaxyMapBack");
			Wait(() => GameScene.Main.Current is StateMainGame);
			Assert.Same(ship, Ship);
			Assert.True(ship.shipObject.activeSelf);
		}

		[Fact]
		public void TheMapMarksEachSystemExploredOnThatIsNotOnIt()
		{
			StartRegistered();
			PlayToTheMap();
			ScreenMainGalaxyMap map = UnityEngine.Object.FindObjectOfType<ScreenMainGalaxyMap>();

			// One after another, more such systems than the map has free places.
			for (int i = 0; i < 4; i++)
			{
				BasicSolarSystemData system = new BasicSolarSystemData { Id = "elsewhere" + i, OwnerId = "owner" };
				SolarSystemDataManager.LoadFromSaveGame(new SaveGame { BasicSystemData = system, SystemData = JSON.ToObject<SolarSystemData>("{}") });
				Hub.Game.InstantiateGame(system, GameManager.Mode.Normal);
				EngineLoop.Step();
				Assert.Same(system, ((SystemGalaxyMapIcon)map.FindCurrentIcon()).Data);
			}
		}

		[Fact]
		public void TheMapResumesAJourneyAtItsOverviewAndALeftBlackHole()
		{
			// The journey holds this test's systems alone, as are their layouts.
			StartRegisteredInAServiceOfItsOwn(4);
			PlayToTheMap();
			Click("GalaxyMapRandomJourney");
			Wait(() => GameScene.Main.Current is StateMainJourneyOverview);
			JourneyData journey = JourneyManager.currentJourney;
			// The black hole at the second stop.
			UnityEngine.Random.seed = 1;
			Assert.Equal(1, journey.BlackholeIndex);

			Click("JourneyGalaxyMap");
			Click("GalaxyMapBack");
			Assert.IsType<StateMainJourneyOverview>(GameScene.Main.Current);
			EngineLoop.RunFor(3f);
			Assert.Equal(0, JourneyManager.currentSystemNumber);
			Assert.Equal(Enumerable.Range(0, 5).Where(i => i != 1).Select(i => SolarSystemDataManager.GetSolarSystemData(journey.SystemIds[i]).Name),
				GameObject.Find("ScreenMainJourneyOverview").GetComponentsInChildren<SolarSystemEntryUI>().Select(entry => entry.transform.Find("Content/Name").GetComponent<UILabel>().localizedText));

			Click("JourneyContinue");
			Wait(() => GameScene.Main.Current is StateMainGame);
			EngineLoop.RunFor(1f);
			FlyIntoTheExit();
			Wait(() => GameScene.Main.Current is StateMainJourneyOverview);
			Click("JourneyContinue");
			Assert.IsType<StateMainBlackholeMinigame>(GameScene.Main.Current);
			Click("PauseButton");
			Click("Quit");
			Assert.IsType<StateMainGalaxyMap>(GameScene.Main.Current);
			Assert.Null(Hub.Ship.BlackholeShipInstance);

			Click("GalaxyMapBack");
			Assert.IsType<StateMainBlackholeMinigame>(GameScene.Main.Current);
			Assert.True(Hub.Ship.BlackholeShipInstance.shipObject.activeInHierarchy);

			// Left once its exit has opened, it is given up all the same, with no reward.
			GameData game = InterstellarProfileManager.CurrentSaveGame.GameData;
			int researchPoints = game.Resources.ResearchPoints;
			// Launched straight on at the black hole's zoom, the ship is held still.
			EngineLoop.RunFor(1f);
			Launch(Ship.shipPhysics.position + Ship.shipPhysics.velocity);
			Ship.shipPhysics.ApplyForceOnce(-Ship.shipPhysics.velocity);
			Wait(() => Hub.SolarSystem.ExitSpawner.SystemExitInstance != null);
			QuitToTheMap();
			Assert.Equal(0, game.Stats.NumberOfBlackholesCompleted);
			Assert.Equal(researchPoints, game.Resources.ResearchPoints);
			Assert.Equal(1, journey.Progress);
			Click("GalaxyMapBack");
			Assert.IsType<StateMainBlackholeMinigame>(GameScene.Main.Current);
		}
	}
}
