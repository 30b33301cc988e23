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
	public class TutorialTests : IDisposable
	{
		private readonly List<string> chapters = new List<string>();
		private int allCompleted;

		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		private string Chapter { get { return chapters.LastOrDefault(); } }

		private static ShipHandle Ship { get { return Hub.Ship.Instance; } }

		/// <summary>
		/// How the new player goes from the own system to the galaxy map.
		/// </summary>
		private Action toTheMap = () => Click("MySolarSystemGalaxyMap");

		private static void Input(params string[] words)
		{
			Assert.True(Device.Apply(words), string.Join(" ", words));
		}

		/// <summary>
		/// Presses where the point of the game plane is seen, for that long.
		/// </summary>
		private static void Hold(Vector2 position, float seconds)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(position.x0y());
			Input("hold", screen.x.ToString(), screen.y.ToString(), seconds.ToString());
		}

		/// <summary>
		/// A player registers after another one has saved a system, plays from the splash to the
		/// galaxy map (a new player through the big bang and the own system) and taps that system.
		/// </summary>
		private void TapAnotherSystem(params string[] tutorialsCompleted)
		{
			GameScene.Build();
			for (int i = 0; i < 2; i++)
			{
				InterstellarProfileManager.Logout(true);
				Register();
			}
			GameEvents.Subscribe<TutorialReceivedEvent>(e => chapters.Add(e.Tutorial.ChapterId));
			GameEvents.Subscribe<AllTutorialsCompletedEvent>(e => allCompleted++);
			if (tutorialsCompleted.Length > 0)
			{
				InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = tutorialsCompleted;
			}
			EngineLoop.RunFor(0.5f);
			Click("Play");
			if (tutorialsCompleted.Length == 0)
			{
				Wait(() => GameScene.Main.Current is StateMainBigBangCutscene);
				Input("tap", "640", "360");
				Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
				toTheMap();
			}
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Wait(() => spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().Any());
			EngineLoop.RunFor(1.5f);
			Vector3 icon = Camera.main.WorldToScreenPoint(spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().First().Locator.position);
			Input("tap", icon.x.ToString(), icon.y.ToString());
			Wait(() => Chapter == "Gameplay_Slingshot" && Ship != null);
		}

		[Fact]
		public void ANewPlayerPlaysTheGameplayTutorialToItsEndAndTheMapTutorialPointsHome()
		{
			TapAnotherSystem();
			Assert.Empty(InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted);

			// A drag in front of the ship launches nothing; one behind it does.
			Hold(Ship.shipPhysics.position + Ship.shipPhysics.velocity.normalized * 30f, 0.5f);
			EngineLoop.RunFor(1f);
			Assert.Equal("Gameplay_Slingshot", Chapter);
			Hold(Ship.shipPhysics.position - Ship.shipPhysics.velocity.normalized * 30f, 0.5f);
			Wait(() => Chapter == "Gameplay_SlowDown");
			Assert.Equal(1f, Time.timeScale);

			// The sun is off screen: zoomed out, a tap on it brings the ship into its orbit.
			Click("Zoom");
			EngineLoop.RunFor(1f);
			Input("tap", "lvl1_sun");
			Wait(() => Chapter == "Gameplay_Target");
			Click("Next");
			Wait(() => Chapter == "Gameplay_Planet");

			// Once the ship swings round to the planet's side, a tap on the planet takes it there,
			// where its orbit collects the research points.
			Vector2 planet = GameObject.Find("RockPlanet_V1").transform.position.xz();
			Wait(() => Vector2.Dot(Ship.shipPhysics.position.normalized, planet.normalized) > 0.9f);
			Input("tap", "RockPlanet_V1");
			Wait(() => Chapter == "Gameplay_Exit");
			// The ship that flew to the planet may orbit the first body again.
			Assert.True(Ship.shipOrbitting.GetOrbitSettings(Hub.SolarSystem.Instance.bodies.First()).AllowAutoOrbit);

			// The planet nearest the exit brings it in reach; zoomed in, a drag towards it flies through.
			Input("tap", "TerraPlanet_V1");
			Wait(() => Chapter == "Gameplay_Wormhole");
			Click("Zoom");
			EngineLoop.RunFor(1f);
			SystemExit exit = Hub.SolarSystem.ExitSpawner.SystemExitInstance;
			bool through = false;
			exit.onExitActivated += () => through = true;
			for (int i = 0; i < 5 && !through; i++)
			{
				Hold(Ship.shipPhysics.position + (exit.position - Ship.shipPhysics.position).normalized * 50f, 2f);
			}
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			// The chapters' markers have gone with them.
			Assert.Null(GameObject.Find("TargetBodyMarker"));

			Assert.Equal(new[] { "Gameplay_Slingshot", "Gameplay_SlowDown", "Gameplay_Orbit", "Gameplay_Target", "Gameplay_Planet", "Gameplay_Pickup", "Gameplay_Exit", "Gameplay_Wormhole" }, chapters.Distinct().Take(8));
			Assert.Equal(new[] { "Gameplay" }, InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted);
			Wait(() => Chapter == "Galaxymap_Home");
			EngineLoop.RunFor(1f);
			Click("GalaxyMapHome");
			Wait(() => Hub.Game.IsTutorialCompleted("Galaxymap"));
		}

		[Fact]
		public void TheDesignerTutorialEndingAsTheGameplayOneIsEnteredLeavesTheGameplayTutorialRunning()
		{
			// The Designer tutorial is left running by the pause menu's Quit; the tap on the other system ends it.
			toTheMap = () =>
			{
				EngineLoop.RunFor(1f);
				Click("Customize");
				EngineLoop.RunFor(2f);
				QuitToTheMap();
			};
			TapAnotherSystem();
			EngineLoop.RunFor(1f);
			Assert.True(Hub.Game.IsTutorialCompleted("Designer"));
			Assert.IsType<StateTutorial>(GameScene.Main.Current);
			Launch();
			Wait(() => Chapter == "Gameplay_SlowDown");
		}

		[Fact]
		public void TheMapTutorialWaitsForTheGameplayOneAndFollowsItWhenTheFlightIsLeft()
		{
			TapAnotherSystem("Designer");

			Hub.TutorialManager.StartTutorial("Galaxymap");
			EngineLoop.RunFor(1f);
			Assert.Equal("Gameplay_Slingshot", Chapter);

			// Left from the pause menu, the flight stops with its chapter.
			List<string> exceptions = new List<string>();
			Application.LogCallback logged = (text, trace, type) => { if (type == LogType.Exception) exceptions.Add(text); };
			Application.logMessageReceived += logged;
			Click("PauseButton");
			Click("Quit");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap && Chapter == "Galaxymap_Home");
			EngineLoop.RunFor(1f);
			Transform window = UnityEngine.Object.FindObjectOfType<TutorialNotifier>().transform.Find("Window");
			Assert.Equal("Home", window.Find("Title").GetComponent<UILabel>().localizedText);
			Assert.NotEqual(Vector3.zero, window.localScale);
			Application.logMessageReceived -= logged;
			Assert.Empty(exceptions);
			Assert.True(Hub.Game.IsTutorialCompleted("Gameplay"));
			Assert.Equal(0, allCompleted);

			Click("GalaxyMapHome");
			Wait(() => Hub.Game.AllTutorialsCompleted);
			EngineLoop.RunFor(1f);
			Assert.Equal(1, allCompleted);
		}

		[Fact]
		public void AfterTheSkippedFlightHomeIsTheDesignerOfTheOwnSystem()
		{
			// A layout of the own system with room for the asteroid's new ring outside the others.
			UnityEngine.Random.seed = 1;
			TapAnotherSystem();
			Click("SkipTutorial");
			Click("PopupConfirmCancelConfirm");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			EngineLoop.RunFor(2f);

			Click("GalaxyMapHome");
			Wait(() => GameScene.Main.Current is StateMainCustomizeSolarSystem);
			Assert.Same(InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystem, Hub.SolarSystem.Instance.data);
			Assert.NotNull(GameObject.Find("RockPlanet_V1"));
			Click("AddAsteroid");
			Assert.Equal("Asteroid_V1", SolarSystemBuilderSelection.selectedBody.metaInfoId);
		}

		[Fact]
		public void ATapOrNextBehindTheSkipPopupLeavesTheDesignerTutorialToBeSkipped()
		{
			PlayThroughTheBigBang();
			EngineLoop.RunFor(1f);
			Click("Customize");
			EngineLoop.RunFor(2f);

			Click("SkipTutorial");
			Input("tap", "RockPlanet_V1");
			Click("Next");
			EngineLoop.RunFor(2f);
			Assert.Null(SolarSystemBuilderSelection.selectedBody);
			Assert.False(Hub.Game.IsTutorialCompleted("Designer"));
			Click("PopupConfirmCancelConfirm");
			Assert.True(Hub.Game.AllTutorialsCompleted);
		}

		[Fact]
		public void TheDesignerTutorialStartedAgainWhileItRunsGoesOnAndItsTapEndsIt()
		{
			PlayThroughTheBigBang();
			EngineLoop.RunFor(1f);
			Click("Customize");
			EngineLoop.RunFor(2f);
			QuitToTheMap();
			EngineLoop.RunFor(2f);
			Click("GalaxyMapMySolarSystem");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
			EngineLoop.RunFor(2f);
			Click("Customize");
			EngineLoop.RunFor(2f);

			Input("tap", "640", "10");
			EngineLoop.RunFor(2f);
			Assert.True(Hub.Game.IsTutorialCompleted("Designer"));
			// Its window has gone with it, the skip button too.
			Assert.False(GameScene.Click("SkipTutorial"));
		}

		[Fact]
		public void SkippingAsksFirstThenCompletesEveryTutorialAndTheMapLeadsToAGame()
		{
			TapAnotherSystem("Designer");

			Click("SkipTutorial");
			Click("PopupConfirmCancelCancel");
			EngineLoop.RunFor(1f);
			Assert.True(GameScene.Main.Current is StateTutorial);
			Assert.False(Hub.Game.IsTutorialCompleted("Gameplay"));

			Click("SkipTutorial");
			Click("PopupConfirmCancelConfirm");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			EngineLoop.RunFor(2f);
			Assert.True(Hub.Game.AllTutorialsCompleted);
			Assert.Equal(1, allCompleted);
			Assert.Equal("Gameplay_Slingshot", Chapter);

			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Vector3 icon = Camera.main.WorldToScreenPoint(spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().First().Locator.position);
			Input("tap", icon.x.ToString(), icon.y.ToString());
			Wait(() => GameScene.Main.Current is StateMainGame);
			Assert.Equal(GameManager.Mode.Normal, Hub.Game.GameManager.CurrentMode);
			EngineLoop.RunFor(1.5f);
			Hold(Ship.shipPhysics.position - Ship.shipPhysics.velocity.normalized * 30f, 0.5f);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
