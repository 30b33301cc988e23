/*
 * Checks the camera system in a built game scene by stepping the engine and comparing where
 * Camera.main ends up. The cases are following the ship and its overview, a cutscene cross-fade,
 * the galaxy-map transition and panning, and a shadow volume without working shaders. Positions
 * are compared with a tolerance, so easing need not land exactly.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CameraTests
	{
		/// <summary>
		/// Passes when the points are less than 0.5 units apart, and prints both on failure.
		/// </summary>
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
			// The ship's 2D position maps to x and z, so the camera is expected 150 units above
			// it, looking straight down.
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
			// At 0.5 s the camera is expected halfway between the two views, and by 1.1 s at the
			// cutscene view, so the fade is taken as linear over about one second.
			Near(Vector3.Lerp(flightView, cutsceneView, 0.5f), Camera.main.transform.position);
			EngineLoop.RunFor(0.6f);
			Near(cutsceneView, Camera.main.transform.position);
			Assert.True(cutscene.IsPlaying);
			EngineLoop.RunFor(5f);
			Assert.False(cutscene.IsPlaying);

			// A cross-fade to null over zero seconds hands the camera back, and one step restores
			// the flight view.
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
			// The second request made while the first runs adds no callback: after one second
			// there is exactly one call.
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

		[Fact]
		public void GalaxyMapCameraTurnsWithItsRigAndEndsAPanInsideItsLimit()
		{
			GameScene.Build();
			EngineLoop.Step();
			GalaxyMapCameraDirector director = ((GameObject)Object.Instantiate(Resources.Load("Cameras/GalaxyMapCamera"))).GetComponent<GalaxyMapCameraDirector>();
			// The rig is turned 90 degrees about y, so the expected direction is the near limit's
			// forward carried through the rig's transform.
			director.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			director.PanningLimit.Enabled = true;

			director.PanAnimated(new Vector3(20f, 0f, 10f));
			EngineLoop.RunFor(1.5f);

			Near(new Vector3(20f, 0f, 10f), director.PanOffset);
			Near(director.transform.TransformDirection(director.NearLimit.Rotation * Vector3.forward), Camera.main.transform.forward);
		}

		[Fact]
		public void ShadowVolumeWithoutShadersOnlyTurnsItselfOff()
		{
			GameScene.Build();
			List<string> exceptions = new List<string>();
			Application.LogCallback logged = (text, trace, type) => { if (type == LogType.Exception) exceptions.Add(text); };
			Application.logMessageReceived += logged;
			ShadowVolume shadows = Camera.main.gameObject.AddComponent<ShadowVolume>();
			EngineLoop.Step();
			Application.logMessageReceived -= logged;

			Assert.Empty(exceptions);
			// Shader.isSupported always gives false in this engine, so the component is expected
			// to disable itself on its first step without logging an exception.
			Assert.False(shadows.enabled);
		}
	}
}
