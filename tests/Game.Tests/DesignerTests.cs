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
	public class DesignerTests : IDisposable
	{
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		private static GameData Save { get { return InterstellarProfileManager.CurrentSaveGame.GameData; } }

		private static SolarSystemData System { get { return Hub.SolarSystem.Instance.data; } }

		private static SystemBodyData Selected { get { return SolarSystemBuilderSelection.selectedBody; } }

		/// <summary>
		/// The bodies of the system in the save on the device.
		/// </summary>
		private static SystemBodyData[] SavedBodies()
		{
			return JSON.ToObject<SaveGame>(PlayerPrefs.GetString("SaveGame")).SystemData.GetAllBodies().ToArray();
		}

		private static SystemBody Instance(SystemBodyData body)
		{
			return Hub.SolarSystem.DesignerManager.GetSystemBody(body);
		}

		private static SystemBodyData Rock()
		{
			return System.GetAllBodies().First(body => body.metaInfoId == "RockPlanet_V1");
		}

		/// <summary>
		/// A tap on the ring's line, at the eighth of a turn farthest from its bodies.
		/// </summary>
		private static void TapRing(SystemRingData ring)
		{
			float turn = Enumerable.Range(0, 8).Select(i => i / 8f).OrderByDescending(t => ring.Bodies.Min(body => Mathf.PingPong(t - Instance(body).orbitProgress, 0.5f))).First();
			Tap(Math2D.PointOnEllipse(ring.Ellipse.SetCenter(Instance(ring.Owner).position), turn));
			Assert.Same(ring, SolarSystemBuilderSelection.selectedRing);
		}

		[Fact]
		public void AddingAPlanetAMoonAndAnAsteroidPlacesThemAndCountsThemForThePatches()
		{
			OpenDesigner(12);
			SystemBodyData rock = Rock();
			int rings = System.CenterBody.ringCount;

			Do("tap", "RockPlanet_V1");
			Assert.Same(rock, Selected);
			Click("AddMoon");
			SystemBodyData moon = Selected;
			Assert.Equal("MetalMoon_V1", moon.metaInfoId);
			Assert.Same(rock, moon.parentRing.Owner);
			Assert.Same(Instance(rock), Instance(moon).orbitParent);
			Assert.Single(Hub.SolarSystem.Instance.bodies, body => body.data == moon);

			// Bought, the moon stays and its ring is selected.
			Click("BodyApply");
			Assert.Same(moon.parentRing, SolarSystemBuilderSelection.selectedRing);

			// A planet and an asteroid on a tapped ring of the sun.
			SystemRingData ring = rock.parentRing;
			TapRing(ring);
			Click("AddPlanet");
			Assert.Equal("RockPlanet_V1", Selected.metaInfoId);
			Assert.Same(ring, Selected.parentRing);
			Assert.Equal(rings, System.CenterBody.ringCount);
			Click("BodyApply");
			TapRing(ring);
			Click("AddAsteroid");
			Assert.Equal(SystemBodyLibrary.ArchType.Asteroid, Selected.metaInfo.archType);
			Assert.Same(ring, Selected.parentRing);
			Assert.Equal(8, Instance(Selected).graphics.GetChild(0).childCount);
			Click("BodyApply");
			Assert.Equal(3, ring.BodyCount);
			Assert.Equal(0, Save.Resources.ResearchPoints);

			// An asteroid is a planet too.
			Assert.Equal(new[] { 2f, 1f, 1f }, new[] { "PlanetMaker", "MoonMaker", "RockCollector" }.Select(patch => Save.GetPatch(patch).Progress));
		}

		[Fact]
		public void ANewBodyIsKeptAndCountedOnlyOnceBought()
		{
			// A layout with room for the asteroid's new ring outside the others.
			UnityEngine.Random.seed = 2;
			OpenDesigner(3);
			SystemBodyData gas = System.GetAllBodies().First(body => body.metaInfoId == "GasPlanet_V1");
			int bodies = System.GetAllBodies().Count();
			int rings = System.CenterBody.ringCount;

			// Cancelled, or left by a tap away, the moon goes with its new ring.
			Do("tap", "GasPlanet_V1");
			Click("AddMoon");
			Click("BodyCancel");
			Assert.False(SolarSystemBuilderSelection.hasSelection);
			Assert.Equal(0, gas.ringCount);
			Do("tap", "GasPlanet_V1");
			Click("AddMoon");
			Do("tap", "lvl1_sun");
			Assert.Equal(0, gas.ringCount);

			// An asteroid costs 4: refused, it takes no moon, and cancelled it goes.
			Click("AddAsteroid");
			SystemBodyData asteroid = Selected;
			Click("BodyApply");
			Click("AddMoon");
			Assert.Same(asteroid, Selected);
			Click("BodyCancel");
			Assert.Equal(bodies, System.GetAllBodies().Count());
			Assert.Equal(rings, System.CenterBody.ringCount);
			Assert.Equal(new[] { 0f, 0f, 0f }, new[] { "PlanetMaker", "MoonMaker", "RockCollector" }.Select(patch => Save.GetPatch(patch).Progress));

			Do("tap", "RockPlanet_V1");
			Click("AddMoon");
			SystemBodyData moon = Selected;
			Click("BodyApply");
			Assert.Equal(0, Save.Resources.ResearchPoints);
			Assert.Contains(moon, System.GetAllBodies());
			Assert.Equal(1f, Save.GetPatch("MoonMaker").Progress);

			// Left through the pause menu, a new body goes with the designer: no save on the device holds it.
			Click("AddAsteroid");
			QuitToTheMap();
			Do("background");
			Assert.Equal(bodies + 1, SavedBodies().Length);
			Click("GalaxyMapMySolarSystem");
			Assert.Equal(bodies + 1, System.GetAllBodies().Count());

			// Nor does the save made on quitting with one in the designer.
			Click("Customize");
			EngineLoop.RunFor(0.2f);
			Click("AddAsteroid");
			Application.Quit();
			Assert.Equal(bodies + 1, SavedBodies().Length);
		}

		[Fact]
		public void AfterTheShipMenuTheShipIsSeenFlownAndTheSystemDesignedAgain()
		{
			OpenDesigner(3);
			SystemBodyData rock = Rock();
			List<string> errors = new List<string>();
			Application.LogCallback logged = (text, trace, type) => { if (type != LogType.Log) errors.Add(text); };
			Application.logMessageReceived += logged;
			// The designer is left with a ring selected.
			Do("tap", "RockPlanet_V1");
			Click("AddMoon");
			Click("BodyApply");
			Click("SaveSolarSystem");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);

			Click("MySolarSystemShip");
			Wait(() => GameScene.Main.Current is StateMainShipMenu);
			Click("ShipMenuBack");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
			EngineLoop.RunFor(0.5f);
			Application.logMessageReceived -= logged;
			Assert.Empty(errors);

			// The camera is over the ship: a hold behind it launches it.
			ShipPhysics ship = Hub.Ship.Instance.shipPhysics;
			Vector3 screen = Camera.main.WorldToScreenPoint(ship.transform.position);
			Assert.True(Mathf.Abs(screen.x - 640f) < 5f && Mathf.Abs(screen.y - 360f) < 5f, screen.ToString());
			float speed = ship.velocity.magnitude;
			Launch();
			EngineLoop.RunFor(1f);
			Assert.True(ship.velocity.magnitude > speed + 1f);

			Click("Customize");
			Do("tap", "RockPlanet_V1");
			Assert.Same(rock, Selected);
		}

		[Fact]
		public void TheDesignerEnteredFromTheMapHasTheShipHidden()
		{
			RegisterOnTheMap(0);
			Click("GalaxyMapCustomize");
			Wait(() => GameScene.Main.Current is StateMainCustomizeSolarSystem);
			EngineLoop.RunFor(1f);

			ShipPhysics ship = Hub.Ship.Instance.shipPhysics;
			Assert.False(ship.gameObject.activeInHierarchy);
			Vector2 position = ship.position;
			Launch();
			EngineLoop.RunFor(2f);
			Assert.Equal(position, ship.position);
		}

		[Fact]
		public void ABodyBecomesAnotherOfItsTypeButNotALockedOne()
		{
			OpenDesigner(4);
			SystemBodyData rock = Rock();
			Do("tap", "RockPlanet_V1");

			Click("BodyGasPlanet_V1");
			Assert.Equal("GasPlanet_V1", rock.metaInfoId);
			Assert.Equal("GasPlanet_V1", Instance(rock).name);
			Assert.Same(rock, Selected);

			// Cancelled, a replacement is not counted for the patches.
			Click("BodyAsteroid_V1");
			Click("BodyCancel");
			Assert.Equal("RockPlanet_V1", rock.metaInfoId);
			Assert.Equal(0f, Save.GetPatch("RockCollector").Progress);
			Do("tap", "RockPlanet_V1");
			Click("BodyGasPlanet_V1");

			// The water planet is of a level above the player's, a moon is of another type.
			Click("BodyTerraPlanet_V1");
			Click("BodyMetalMoon_V1");
			Assert.Equal("GasPlanet_V1", rock.metaInfoId);
			Assert.Equal(0f, Save.GetPatch("PlanetMaker").Progress);
			// Nor does it take a moon before it is bought.
			Click("AddMoon");
			Assert.Same(rock, Selected);

			// Bought, it is counted once.
			Click("BodyAsteroid_V1");
			Click("BodyApply");
			Assert.Equal(0, Save.Resources.ResearchPoints);
			Assert.Equal(1f, Save.GetPatch("RockCollector").Progress);
		}

		[Fact]
		public void DeletingABodyTakesItsMoonsButTheSunStays()
		{
			OpenDesigner(3);
			SystemBodyData rock = Rock();
			SystemRingData ring = rock.parentRing;
			Do("tap", "RockPlanet_V1");
			Click("AddMoon");
			Click("BodyApply");
			Do("tap", "RockPlanet_V1");

			Click("BodyDelete");
			Assert.Null(Selected);
			Assert.DoesNotContain(rock, System.GetAllBodies());
			Assert.DoesNotContain(ring, System.CenterBody.rings);
			Assert.Null(GameObject.Find("RockPlanet_V1"));
			Assert.Null(GameObject.Find("MetalMoon_V1"));
			Assert.Equal(System.GetAllBodies().Count(), Hub.SolarSystem.Instance.bodies.Count());

			Do("tap", "lvl1_sun");
			Click("BodyDelete");
			Assert.NotNull(GameObject.Find("lvl1_sun"));
		}

		[Fact]
		public void TheColourSlidersAndTheRingsEllipseChangeTheSystemsLook()
		{
			OpenDesigner(0);
			SystemBodyData rock = Rock();
			Do("tap", "RockPlanet_V1");
			Assert.Equal("HUE", GameObject.Find("Color_Hue").GetComponentInChildren<UILabel>().localizedText);
			Do("slide", "Color_Hue", "0.25");
			Assert.Equal(0.25f, rock.DesignValues["_Hue"]);
			Click("BodyCancel");

			// The ellipse goes no further than the ring's maximum, which the other slider shows.
			SystemRingData ring = System.CenterBody.rings.OrderBy(r => Hub.SolarSystem.DesignerManager.MaxEllipseness(r)).First();
			TapRing(ring);
			float max = Hub.SolarSystem.DesignerManager.MaxEllipseness(ring);
			Do("slide", "RingEllipse", "1");
			Assert.Equal(max, ring.Ellipseness);
			Assert.Equal(max, GameObject.Find("RingEllipse").GetComponent<UISlider>().value);
			Assert.Equal(1f - max, GameObject.Find("RingMaxEllipse").GetComponent<UISlider>().value);
		}

		[Fact]
		public void ApplyBuysTheBodyWithTooFewPointsNothingChangesAndCancelRestores()
		{
			// The system drawn the same in every run.
			UnityEngine.Random.seed = 1;
			OpenDesigner(10);
			SystemBodyData rock = Rock();
			Do("tap", "RockPlanet_V1");
			Click("BodyGasPlanet_V1");
			Do("slide", "Color_Hue", "0.25");
			Click("BodyApply");
			Assert.Equal(2, Save.Resources.ResearchPoints);
			Assert.NotSame(rock, Selected);

			// The rock planet costs 5.
			Tap(Instance(rock).position);
			Click("BodyRockPlanet_V1");
			Do("slide", "Color_Hue", "0.75");
			Click("BodyApply");
			Assert.Equal(2, Save.Resources.ResearchPoints);
			Assert.Same(rock, Selected);
			Assert.Equal("RockPlanet_V1", rock.metaInfoId);

			Click("BodyCancel");
			Assert.Equal("GasPlanet_V1", rock.metaInfoId);
			Assert.Equal("GasPlanet_V1", Instance(rock).name);
			Assert.Equal(0.25f, rock.DesignValues["_Hue"]);
			Assert.Equal(2, Save.Resources.ResearchPoints);

			// Left through the pause menu, the changes not bought go with the designer, and the body
			// panel opens on another body at the next visit, straight from the map.
			Tap(Instance(rock).position);
			Click("BodyRockPlanet_V1");
			Do("slide", "Color_Hue", "0.75");
			QuitToTheMap();
			Do("background");
			SystemBodyData saved = SavedBodies()[System.GetAllBodies().ToList().IndexOf(rock)];
			Assert.Equal("GasPlanet_V1", saved.metaInfoId);
			Assert.Equal(0.25f, saved.DesignValues["_Hue"]);
			SystemBodyData gas = System.GetAllBodies().First(body => body != rock && body.metaInfoId == "GasPlanet_V1");
			Click("GalaxyMapCustomize");
			Wait(() => GameScene.Main.Current is StateMainCustomizeSolarSystem);
			EngineLoop.RunFor(0.2f);
			Tap(Instance(gas).position);
			Dictionary<string, float> values = new Dictionary<string, float>(gas.DesignValues);
			Click("BodyRockPlanet_V1");
			Click("BodyCancel");
			Assert.Equal("GasPlanet_V1", gas.metaInfoId);
			Assert.Equal(values, gas.DesignValues);
		}

		[Fact]
		public void AfterTheDesignerTheNextStartGoesPastTheBigBangToTheSavedSystem()
		{
			PlayThroughTheBigBang();
			EngineLoop.RunFor(0.2f);

			// The designer's tutorial: a tap ends it.
			Click("Customize");
			EngineLoop.RunFor(1f);
			Do("tap", "lvl1_sun");
			Wait(() => Hub.Game.IsTutorialCompleted("Designer"));
			// The tutorial's window has gone with it, its skip button too.
			EngineLoop.RunFor(1f);
			Assert.False(GameScene.Click("SkipTutorial"));
			Click("BodyCancel");
			int bodies = System.GetAllBodies().Count();
			Do("tap", "RockPlanet_V1");
			Click("AddMoon");
			Click("BodyCancel");
			Do("type", "SystemName", "Ann's world");
			Do("key", "Return");
			Assert.Equal("ANN'S WORLD", GameObject.Find("SystemName").GetComponent<UIInput>().value);
			Click("SaveSolarSystem");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);

			Restart();
			Wait(() => GameObject.Find("Play") != null);
			PlayToTheOwnSystem();
			Assert.Equal("ANN'S WORLD", System.Name);
			Assert.Equal(bodies, System.GetAllBodies().Count());
			Assert.Equal(bodies, Hub.SolarSystem.Instance.bodies.Count());
		}

		[Fact]
		public void TheChosenStyleAndUpgradesShowOnTheShipInTheMenuAndInFlight()
		{
			RegisterOnTheMap(50);
			Click("GalaxyMapShip");
			Wait(() => GameScene.Main.Current is StateMainShipMenu);
			// The viewer shows the ship from the menu's first visit.
			EngineLoop.RunFor(0.5f);
			GameObject viewer = GameObject.Find("ViewGraphics");
			Assert.NotNull(viewer);
			Assert.Null(GameObject.Find("FuelTank"));

			Click("ShipMenuUpgrades");
			Click("ShipUpgradeFuelBuy");
			Assert.True(viewer.transform.Find("FuelTank").gameObject.activeSelf);
			Click("ShipUpgradeBack");
			Click("ShipMenuStylize");
			Click("ShipStylizeStyle3");
			Click("ShipStylizeBack");
			Wait(() => viewer.activeSelf);
			Assert.Equal("ShipStyle3", viewer.GetComponent<Renderer>().material.name);

			Click("ShipMenuBack");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
			GameObject ship = Hub.Ship.Instance.shipObject;
			Assert.Equal("ShipStyle3", ship.GetComponentInChildren<Renderer>().material.name);
			Assert.True(ship.transform.Find("Gfx/FuelTank").gameObject.activeSelf);
		}
	}
}
