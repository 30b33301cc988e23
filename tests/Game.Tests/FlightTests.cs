/*
 * Checks ship flight in a seeded solar system: launch, thrust, steering, gravity, orbits,
 * harvesting, collisions, the exit and mission tracking. Seed builds a scene and loads the
 * three-planet template into SolarSystemDataManager as a save game. Each test passes the returned
 * system to Hub.Game.InstantiateGame, usually launches with Play.Launch, and advances the engine
 * with EngineLoop. The Ship property reads Hub.Ship.Instance anew on each access. Tests that
 * outlive a ship therefore keep their own ShipHandle to compare with its replacement.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FlightTests
	{
		/// <summary>
		/// A fresh scene with the three-planet template loaded as a system of the save.
		/// </summary>
		private static BasicSolarSystemData Seed()
		{
			GameScene.Build();
			BasicSolarSystemData system = new BasicSolarSystemData { Id = "flight", OwnerId = "owner" };
			// The template JSON comes from Resources and is parsed into the same SolarSystemData
			// type a saved game holds.
			SolarSystemData data = JSON.ToObject<SolarSystemData>(Resources.Load<TextAsset>("system_templates/three_planets").text);
			SolarSystemDataManager.LoadFromSaveGame(new SaveGame { BasicSystemData = system, SystemData = data });
			return system;
		}

		/// <summary>
		/// Read fresh on each use, so after a crash it returns the replacement ship and after the
		/// exit it returns null.
		/// </summary>
		private static ShipHandle Ship { get { return Hub.Ship.Instance; } }

		private static Vector3 ScreenOf(Vector2 position)
		{
			// Gives the screen point that a tap or hold must hit to reach this flight-plane
			// position.
			return Camera.main.WorldToScreenPoint(position.x0y());
		}

		[Fact]
		public void ExploringSpawnsTheSystemTheShipTheExitAndPickups()
		{
			BasicSolarSystemData system = Seed();
			int instantiated = 0;
			// Counting events rather than setting a flag also catches a duplicate
			// GameInstantiatedEvent.
			GameEvents.Subscribe<GameInstantiatedEvent>(e => instantiated++);

			Hub.Game.InstantiateGame(system, GameManager.Mode.Normal);
			// One step lets the spawned objects start before the checks.
			EngineLoop.Step();

			Assert.Equal(1, instantiated);
			Assert.Same(system, Hub.Game.GameManager.CurrentSolarSystem);
			Assert.Equal(4, Hub.SolarSystem.Instance.bodies.Count());
			Assert.NotNull(Ship.shipObject);
			Assert.NotNull(Hub.SolarSystem.ExitSpawner.SystemExitInstance);
			Assert.Equal(6, Hub.Game.GameManager.PickupSpawner.GetPickupsAroundBody(Hub.SolarSystem.Instance.bodies.First()).Count());
			// A new game waits at time scale 0 until the ship is launched.
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void SlingshotReleaseThrustsTheShipAndRestartsTime()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			float speed = Ship.shipPhysics.velocity.magnitude;
			float power = Ship.shipPower.Power;

			// Play.Launch performs the slingshot release; 1.5 seconds later time runs at full
			// scale, speed has grown by more than 3 and power has dropped.
			Play.Launch();
			EngineLoop.RunFor(1.5f);

			Assert.Equal(1f, Time.timeScale);
			Assert.True(Ship.shipPhysics.velocity.magnitude > speed + 3f);
			Assert.True(Ship.shipPower.Power < power);
		}

		/// <summary>
		/// Launched, then moved next to the body in a circular orbit, as the tutorial places it.
		/// </summary>
		private static void PlaceInOrbit(SystemBody body)
		{
			// The ship is set 1.6 radii left of the body's centre, 0.6 radii above its surface;
			// for a radius of 10 that is 16 units from the centre.
			Vector2 position = body.position - Vector2.right * body.radius * 1.6f;
			Ship.shipPhysics.Translate(position - Ship.shipPhysics.position);
			// The argument is the target velocity minus the current one: the body's velocity plus
			// the circular orbit speed at 0.6 radii altitude, pointing up.
			Ship.shipPhysics.ApplyForceOnce(GravityUtils.GetBodyVelocity(body) + Vector2.up * GravityUtils.CaluculateSpeedForOrbit(body, body.radius * 0.6f) - Ship.shipPhysics.velocity);
			Ship.shipOrbitting.AutoOrbit(body);
		}

		private static SystemBody Body(string id)
		{
			return Hub.SolarSystem.Instance.bodies.First(b => b.data.metaInfoId == id);
		}

		[Fact]
		public void HoldingUpAcceleratesAndSpendsPower()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			EngineLoop.RunFor(2f);
			float speed = Ship.shipPhysics.velocity.magnitude;
			float power = Ship.shipPower.Power;

			// UpArrow is held with the extra argument 1; afterwards speed must be more than 3
			// higher and power more than 3 lower.
			Device.Apply(new[] { "key", "UpArrow", "1" });

			Assert.True(Ship.shipPhysics.velocity.magnitude > speed + 3f);
			Assert.True(Ship.shipPower.Power < power - 3f);
		}

		[Fact]
		public void HoldingTheScreenSteersTheShipThere()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			EngineLoop.RunFor(2f);
			// Math2D.Right gives a direction perpendicular to travel; the hold target lies 40
			// units that way, and a dot product above 0.5 means the heading ends within 60 degrees
			// of it.
			Vector2 side = Math2D.Right(Ship.shipPhysics.velocity.normalized);
			Vector3 screen = ScreenOf(Ship.shipPhysics.position + side * 40f);

			Device.Apply(new[] { "hold", screen.x.ToString(), screen.y.ToString(), "2" });

			Assert.True(Vector2.Dot(Ship.shipPhysics.velocity.normalized, side) > 0.5f);
		}

		[Fact]
		public void AnEmptyStoreLeavesTheShipWithoutThrust()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			EngineLoop.RunFor(2f);
			// With both solar and fuel stores emptied the ship reports OutOfPower, and holding Up
			// must change its velocity by less than 0.01.
			Ship.shipCargo.Solar.Withdraw(Ship.shipCargo.Solar.Amount);
			Ship.shipCargo.Fuel.Withdraw(Ship.shipCargo.Fuel.Amount);
			Vector2 velocity = Ship.shipPhysics.velocity;

			Device.Apply(new[] { "key", "UpArrow", "1" });

			Assert.True(Ship.shipPower.OutOfPower);
			Assert.True(Vector2.Distance(velocity, Ship.shipPhysics.velocity) < 0.01f);
		}

		[Fact]
		public void GravityPullsTowardABodyAndFadesPastTwoAndAHalfRadii()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Tutorial);
			SystemBody planet = Body("GasPlanet_V1");
			// outward points from the sun through the planet, so both probes lie on the planet's
			// far side from the sun.
			Vector2 outward = (planet.position - Body("lvl1_sun").position).normalized;

			Vector2 near = Hub.SolarSystem.Instance.GetGravity(planet.position + outward * planet.radius * 1.5f);
			Vector2 far = Hub.SolarSystem.Instance.GetGravity(planet.position + outward * planet.radius * 2.6f);

			// At 1.5 radii the pull must point within about 8 degrees of the planet's centre
			// (cosine 0.99) and exceed 1; at 2.6 radii the total must be exactly zero, so the sun
			// adds nothing there either.
			Assert.True(Vector2.Dot(near, -outward) > 0.99f * near.magnitude && near.magnitude > 1f);
			Assert.Equal(Vector2.zero, far);
		}

		[Fact]
		public void TappingAPlanetTravelsToItAndOrbitsIt()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			SystemBody planet = Body("GasPlanet_V1");
			Vector2 tap = planet.position;

			// Tapping the planet's centre switches the controller to travelling toward it;
			// RunUntil is given a limit of 3600 for the arrival and the start of auto-orbit.
			Device.Apply(new[] { "tap", ScreenOf(tap).x.ToString(), ScreenOf(tap).y.ToString() });

			Assert.Equal(ShipController.ShipPhase.Travelling, Ship.shipController.Phase);
			Assert.Same(planet, Ship.shipController.TravelTargetBody);
			Assert.True(EngineLoop.RunUntil(() => Ship.shipOrbitting.AutoOrbitting && Ship.shipOrbitting.TargetBody == planet, 60 * 60));
			// Once the speed of the arrival is taken up, the orbit holds inside the band without power.
			ShipHandle ship = Ship;
			// Five seconds settle the arrival before power is sampled; each of the 20 one-second
			// checks needs the ship alive, auto-orbitting and inside the orbit band.
			EngineLoop.RunFor(5f);
			float power = ship.shipPower.Power;
			for (int second = 0; second < 20; second++)
			{
				EngineLoop.RunFor(1f);
				Assert.True(ship.shipObject != null && ship.shipOrbitting.AutoOrbitting);
				Assert.True(ship.shipOrbitting.IsInOrbitRange(planet, ship.shipPhysics.position));
			}
			Assert.True(ship.shipPower.Power >= power);
		}

		[Fact]
		public void OrbitingTheSunRechargesPowerUpToTheCap()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			// Sampled before the ship is placed; one second near the sun must add more than 5
			// solar, and five more leave the store exactly at its cap, so charging stops at the
			// cap.
			float solar = Ship.shipCargo.Solar.Amount;
			PlaceInOrbit(Body("lvl1_sun"));

			EngineLoop.RunFor(1f);
			Assert.True(Ship.shipCargo.Solar.Amount > solar + 5f);
			EngineLoop.RunFor(5f);
			Assert.Equal(Ship.shipCargo.Solar.Cap.Value, Ship.shipCargo.Solar.Amount);
		}

		[Fact]
		public void OrbitingAPlanetHarvestsItsResourceAndCollectsPickups()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			SystemBody planet = Body("RockPlanet_V1");
			// resources is the save's live object, so the later reads see what the flight added.
			ResourceData resources = InterstellarProfileManager.CurrentSaveGame.GameData.Resources;
			int rock = resources.Rock, researchPoints = resources.ResearchPoints;
			PlaceInOrbit(planet);

			EngineLoop.RunFor(10f);

			Assert.True(resources.Rock > rock);
			Assert.True(resources.ResearchPoints > researchPoints);
			// A collected pickup leaves a null entry in the list GetPickupsAroundBody returns.
			Assert.Contains(Hub.Game.GameManager.PickupSpawner.GetPickupsAroundBody(planet), pickup => pickup == null);
		}

		[Fact]
		public void HittingAPlanetDestroysTheShipAndANewOneIsLaunched()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			SystemBody planet = Body("TerraPlanet_V1");
			ShipHandle ship = Ship;
			// The ship is put 3 units outside the surface on the planet's right and moves 20 units
			// per second left of the planet's own velocity, straight into it.
			ship.shipPhysics.Translate(planet.position + Vector2.right * (planet.radius + 3f) - ship.shipPhysics.position);
			ship.shipPhysics.ApplyForceOnce(GravityUtils.GetBodyVelocity(planet) - Vector2.right * 20f - ship.shipPhysics.velocity);

			EngineLoop.RunFor(0.5f);
			// Half a second later the old ship object is gone; two seconds on, a new handle holds
			// a live ship waiting at time scale 0.
			Assert.True(ship.shipObject == null);
			EngineLoop.RunFor(2f);
			Assert.NotSame(ship, Ship);
			Assert.True(Ship.shipObject != null);
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void TwoHitsInOneFrameDestroyTheShipOnce()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			ShipHandle ship = Ship;
			int destroyed = 0;
			ship.shipHealth.ShipDestroyed += () => destroyed++;

			// Two lethal hits land before any frame runs; ShipDestroyed must still fire once.
			ship.shipHealth.TakeDamage(ship.shipPhysics.position, 1000f);
			ship.shipHealth.TakeDamage(ship.shipPhysics.position, 1000f);
			EngineLoop.RunFor(0.5f);

			Assert.Equal(1, destroyed);
			Assert.True(ship.shipObject == null);
		}

		[Fact]
		public void ReachingTheExitFinishesTheGame()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			int finished = 0;
			Hub.Game.GameManager.GameFinished += () => finished++;
			SystemExit exit = Hub.SolarSystem.ExitSpawner.SystemExitInstance;

			// xz maps the exit's world position back onto the flight plane; 0.2 seconds later
			// GameFinished has fired once and both the exit and the ship are cleared.
			Ship.shipPhysics.Translate(exit.transform.position.xz() - Ship.shipPhysics.position);
			EngineLoop.RunFor(0.2f);

			Assert.Equal(1, finished);
			Assert.Null(Hub.SolarSystem.ExitSpawner.SystemExitInstance);
			Assert.Null(Ship);
		}

		[Fact]
		public void MissionTimeAndDistanceAreKeptWhileFlying()
		{
			Hub.Game.InstantiateGame(Seed(), GameManager.Mode.Normal);
			Play.Launch();
			// The tracker is found by its tag, not through the ship.
			MissionTimeTracker missionTime = Hierarchy.GetComponentWithTag<MissionTimeTracker>("FlightTimeTracker");
			float distance = InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled;

			EngineLoop.RunFor(2f);

			// After 2 seconds of engine time local time must be 1.9 to 2.6 seconds, and Earth time
			// never behind it.
			Assert.InRange(missionTime.LocalTime.TotalSeconds, 1.9, 2.6);
			Assert.True(missionTime.EarthTime >= missionTime.LocalTime);
			Assert.True(InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled > distance);
		}
	}
}
