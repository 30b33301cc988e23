using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CameraTests
	{
		private static void Near(Vector3 expected, Vector3 actual)
		{
			Assert.True(Vector3.Distance(expected, actual) < 0.5f, "expected " + expected + " but was " + actual);
		}

		[Fact]
		public void FlightCameraFollowsTheShipAndOverviewShowsTheSystem()
		{
			GameScene.Build();
			Hub.SolarSystem.Spawner.SpawnSolarSystem(new SolarSystemData(), string.Empty);
			Hub.Ship.Spawner.SpawnShip(GameManager.Mode.Normal, 10f);
			EngineLoop.RunFor(1f);
			Vector2 ship = Hub.Ship.Instance.shipPhysics.interpolatedPosition;
			Near(new Vector3(ship.x, 150f, ship.y), Camera.main.transform.position);
			Near(Vector3.down, Camera.main.transform.forward);

			FlightCameraBehaviour flightCamera = (FlightCameraBehaviour)Hub.Camera.GameLayer.currentBehaviour;
			flightCamera.OverviewMode = true;
			EngineLoop.RunFor(1f);
			Near(new Vector3(0f, 750f, 0f), Camera.main.transform.position);

			flightCamera.ResetCamera();
			EngineLoop.Step();
			ship = Hub.Ship.Instance.shipPhysics.interpolatedPosition;
			Near(new Vector3(ship.x, 150f, ship.y), Camera.main.transform.position);
		}

		[Fact]
		public void CutsceneCrossFadesTheCameraAndGivesItBack()
		{
			GameScene.Build();
			EngineLoop.Step();
			Vector3 flightView = Camera.main.transform.position;
			GenericCutscene cutscene = ((GameObject)Object.Instantiate(Resources.Load("Cameras/Cutscene"))).GetComponent<GenericCutscene>();
			Vector3 cutsceneView = cutscene.transform.Find("View").position;

			cutscene.Play(camFadeFirst: true);
			EngineLoop.RunFor(0.5f);
			Near(Vector3.Lerp(flightView, cutsceneView, 0.5f), Camera.main.transform.position);
			EngineLoop.RunFor(0.6f);
			Near(cutsceneView, Camera.main.transform.position);
			Assert.True(cutscene.IsPlaying);
			EngineLoop.RunFor(5f);
			Assert.False(cutscene.IsPlaying);

			Hierarchy.GetComponentWithTag<CutsceneCameraLayer>("CameraSystem").CrossFade(null, 0f);
			EngineLoop.Step();
			Near(flightView, Camera.main.transform.position);
		}

		[Fact]
		public void GalaxyMapTransitionCallsBackOnceAndTheMapGivesTheCameraBack()
		{
			GameScene.Build();
			EngineLoop.Step();
			Vector3 flightView = Camera.main.transform.position;
			GalaxyMapCameraDirector director = ((GameObject)Object.Instantiate(Resources.Load("Cameras/GalaxyMapCamera"))).GetComponent<GalaxyMapCameraDirector>();
			int calls = 0;
			director.TransitionToScreen(() => calls++);
			director.TransitionToScreen(() => calls++);
			EngineLoop.RunFor(0.5f);
			Assert.Equal(0, calls);
			EngineLoop.RunFor(0.5f);
			Assert.Equal(1, calls);
			Assert.Equal(1f, director.ZoomLevel);
			Near(director.transform.TransformPoint(director.NearLimit.Position), Camera.main.transform.position);

			director.gameObject.SetActive(false);
			EngineLoop.RunFor(1f);
			Near(flightView, Camera.main.transform.position);
		}
	}
}
