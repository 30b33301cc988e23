using System;
using System.Linq;
using GUINodes;
using Player;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class ObjectiveTests : IDisposable
	{
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		private static ObjectiveBase[] Active { get { return Hub.Ship.Objectives.ActiveObjectives; } }

		/// <summary>
		/// A new player in a fresh scene explores a system of these bodies.
		/// </summary>
		private static void Explore(string bodies)
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			BasicSolarSystemData system = new BasicSolarSystemData { Id = "objectives", OwnerId = "owner" };
			SolarSystemDataManager.LoadFromSaveGame(new SaveGame { BasicSystemData = system, SystemData = JSON.ToObject<SolarSystemData>(bodies) });
			Hub.Game.InstantiateGame(system, GameManager.Mode.Normal);
		}

		/// <summary>
		/// A newly registered player, with the tutorials done, explores the other player's system
		/// from the link it shared.
		/// </summary>
		private static void ExploreASharedSystem()
		{
			GameScene.Build();
			// The other player's system drawn the same in every run.
			UnityEngine.Random.seed = 1;
			InterstellarProfileManager.Logout(true);
			Register();
			BasicSolarSystemData shared = InterstellarProfileManager.CurrentSaveGame.Profile.BasicSolarSystem;
			InterstellarProfileManager.Logout(true);
			Register();
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			ParameterGetter.Parameters = new[] { shared.Link.Substring(shared.Link.IndexOf('?') + 1) };
			try
			{
				GameScene.Build();
				// The spawn drawn so that no other body lies on the ship's way to the marked one.
				Hub.SolarSystem.Spawner.SolarSystemSpawned += (data, owner) => UnityEngine.Random.seed = 2;
				Wait(() => GameScene.Main.Current is StateMainGame);
			}
			finally
			{
				ParameterGetter.Parameters = new string[0];
			}
			// The camera comes to the ship.
			EngineLoop.RunFor(2f);
		}

		[Fact]
		public void ExploringOffersTheObjectivesOfThePlayersLevelOnFreeBodies()
		{
			Explore(Resources.Load<TextAsset>("system_templates/three_planets").text);

			Assert.Equal(new[] { typeof(OrbitObjective), typeof(ResearchPointsObjective) }, Active.Select(o => o.GetType()).OrderBy(t => t.Name));
			SystemBody marked = Active.OfType<OrbitObjective>().Single().Dependencies.Single();
			Assert.Contains(marked, Hub.SolarSystem.Instance.bodies);
			Assert.True(marked.allowOrbit);
			Assert.NotNull(marked.transform.Find("Reticle(Clone)"));
			Assert.Empty(Active.OfType<ResearchPointsObjective>().Single().Dependencies);
		}

		[Fact]
		public void DoneObjectivesPayUntilTheRequiredCountAndTheLevelBarShowsTheLevelReached()
		{
			ExploreASharedSystem();
			// The game screen shows the objective received last.
			Assert.Equal("Pick up 5 research points in 30 seconds", GameObject.Find("ObjectiveNotifier").transform.Find("Panel/Description").GetComponent<UILabel>().localizedText);
			ResourceData resources = InterstellarProfileManager.CurrentSaveGame.GameData.Resources;
			int received = 0, completed = 0, levelUps = 0, pickedUp = 0;
			GameEvents.Subscribe<ObjectiveReceivedEvent>(e => received++);
			GameEvents.Subscribe<ObjectivesCompletedEvent>(e => completed++);
			GameEvents.Subscribe<LevelUpEvent>(e => levelUps++);
			GameEvents.Subscribe<ResourcesCollectedEvent>(e => pickedUp += e.resourceType == ResourceType.ResearchPoints ? 1 : 0);
			Launch();

			// The player flies to the marked body and orbits it, picking up the research points around it.
			Tap(Active.OfType<OrbitObjective>().Single().Dependencies.Single().position);
			Wait(() => completed > 0);

			// One objective started after the first was done, none after the second.
			Assert.Equal(1, received);
			Assert.Single(Active);
			Assert.Equal(2 * 50 + pickedUp, resources.ResearchPoints);
			Assert.NotNull(GameObject.Find("ObjectivesCompletedMessage"));
			Assert.Equal(1, levelUps);
			EngineLoop.Step();
			UserLevelBar bar = Object.FindObjectOfType<UserLevelBar>();
			Assert.Equal("Level 2", bar.GetComponent<UILabel>().localizedText);
			Assert.Equal((resources.Experience - 100) / 200f, bar.Progress, 3);
		}

		[Fact]
		public void TheObjectivesPanelFoldsInAndOutWithItsButtonsAlsoAfterAVisitToTheMap()
		{
			ExploreASharedSystem();
			Transform notifier = GameObject.Find("ObjectiveNotifier").transform;
			Func<string, Vector3> scale = name => notifier.Find(name).localScale;
			Func<string> counter = () => notifier.Find("Panel/Index").GetComponent<UILabel>().localizedText;
			Action visitTheMap = () =>
			{
				QuitToTheMap();
				EngineLoop.RunFor(2f);
				Click("GalaxyMapBack");
				Wait(() => GameScene.Main.Current is StateMainGame);
				EngineLoop.RunFor(2f);
			};
			// A button pressed, then the panel and the fold-out button each shown or folded in.
			Action<string, bool> press = (button, panelShown) =>
			{
				Click(button);
				EngineLoop.RunFor(2.5f);
				Assert.Equal(panelShown ? Vector3.one : Vector3.zero, scale("Panel"));
				Assert.Equal(panelShown ? Vector3.zero : Vector3.one, scale("ObjectivesShow"));
			};
			visitTheMap();
			Assert.Equal(Vector3.one, scale("Panel"));
			Assert.Equal(Vector3.zero, scale("ObjectivesShow"));
			Assert.Equal("2/2", counter());

			// The objective received first shows once the last one is closed.
			press("ObjectivesClose", true);
			Assert.Equal("1/2", counter());
			press("ObjectivesClose", false);
			press("ObjectivesShow", true);

			// The panel so opened is open again after a visit to the map, and its Close folds it.
			visitTheMap();
			Assert.Equal(Vector3.one, scale("Panel"));
			press("ObjectivesClose", false);
			press("ObjectivesShow", true);
		}

		[Fact]
		public void AQueuedObjectiveThatEndsBeforeItsTurnIsNotShown()
		{
			ExploreASharedSystem();
			Transform notifier = GameObject.Find("ObjectiveNotifier").transform;
			// In an orbit of the sun, two research objectives fail in turn behind the one shown.
			Launch();
			EngineLoop.RunFor(4f);
			Tap(Vector2.zero);
			EngineLoop.RunFor(4f + 2 * GameSettings.GetObjectiveOfType(typeof(ResearchPointsObjective)).Seconds + 1f);

			Click("ObjectivesClose");
			EngineLoop.RunFor(2.5f);
			Click("ObjectivesClose");
			EngineLoop.RunFor(2.5f);
			Assert.Equal("Orbit the marked planet", notifier.Find("Panel/Description").GetComponent<UILabel>().localizedText);
			Click("ObjectivesClose");
			EngineLoop.RunFor(2.5f);
			Assert.Equal(Vector3.zero, notifier.Find("Panel").localScale);
		}

		[Fact]
		public void AnObjectiveNeedingMoreBodiesThanAreFreeIsNotChosen()
		{
			Explore("{}");

			Assert.IsType<ResearchPointsObjective>(Active.Single());
		}

		[Fact]
		public void AnObjectiveNotDoneInTimeFailsAndOneOfItsTypeTakesItsPlace()
		{
			Explore("{}");
			ObjectiveBase first = Active.Single();
			bool? success = null;
			first.FinishedCallback += (objective, done) => success = done;
			Launch();

			EngineLoop.RunFor(GameSettings.GetObjectiveOfType(typeof(ResearchPointsObjective)).Seconds + 1f);

			Assert.False(success);
			Assert.IsType<ResearchPointsObjective>(Active.Single());
			Assert.NotSame(first, Active.Single());
		}
	}
}
