/*
 * Tutorial chapter where the ship must collect every pickup around the scene's first planet.
 * StartTutorial requests the flight scene and respawns the ship only when the current one is
 * unusable, placing a new ship in orbit. It then starts a marker coroutine, a progress coroutine
 * and a post-render reticle hook. Cleanup removes the hook and the marker.
 */
using System;
using System.Collections;
using UnityEngine;
using SLinq;
using Swizzle;

public class TutorialGameplayPickupPointsFromPlanet : TutorialChapterBase
{

	const float ORBIT_HEIGHT = 0.6f;

	private Transform spriteMarker;

	private SystemBody planet;
	
	public TutorialGameplayPickupPointsFromPlanet()
	{
	}
	
	public override void StartTutorial()
	{
		base.StartTutorial();
		
		
		ShipHandle ship = Hub.Ship.Instance;
		// A ship that is alive, powered, inside bounds and already in orbit range keeps flying;
		// any failed check forces a fresh spawn.
		bool mustRespawn = ship == null || ship.shipObject == null ||
							Hub.Game.GameManager.OutOfBounds ||
							ship.shipPower.OutOfPower ||
							!ship.shipOrbitting.InOrbitRange;
		
		Hub.FlightTutorialSceneManager.RequestScene(new FlightTutorialSceneManager.ShipSpawnData()
		                                            {
														position = Vector2.zero,
														forward = Vector2.right,
														forceRespawn = mustRespawn
													}, false);


		planet = Hub.SolarSystem.Instance.bodies
				.Where(b => b.data.metaInfo.type == SystemBodyLibrary.Type.Planet)
				.FirstOrDefault();

		if (planet == null)
		{
			throw new Exception("No planet in the scene to collect points from.");
		}


		// Only a respawned ship needs placing, since a kept ship already passed the orbit-range
		// check.
		if (mustRespawn)
		{
			PlaceShipInOrbit();

		}

		Coroutines.Run(ManageMarker());
		Coroutines.Run(RunTutorial());
		
		Hub.Camera.Events.onPostRender += OnPostRender;
	}


	
	private IEnumerator ManageMarker()
	{
		spriteMarker = new GameObject("planetMarker").transform;
		
		spriteMarker.gameObject.AddComponent<TransformLookup>();

		
		while (spriteMarker != null)
		{
			// Offset twice the radius along +Z from the planet, then projected to canvas every
			// frame; the loop ends once Cleanup destroys the marker.
			Vector3 markerWorldPos = planet.positionInterpolated.x0y() + Vector3.forward * planet.radius*2;
			Vector2 markerScreenPos = Camera.main.WorldToScreenPoint(markerWorldPos);
			spriteMarker.position = Canvas.ScreenPosToCanvasPos(markerScreenPos);
			
			yield return null;
		}
	}

	
	private IEnumerator RunTutorial()
	{
		while (Running)
		{
			yield return null;


			// True while any pickup around the planet still exists; the tutorial completes once
			// none remain.
			bool pickupsLeft = Hub.Game.GameManager.PickupSpawner.GetPickupsAroundBody(planet).Where(g => g != null).Any();

			if (!pickupsLeft)
			{
				CompleteTutorial();
				break;
			}



			// Losing the ship or its power fails after a 3 second pause, while leaving bounds
			// fails at once.
			if (Hub.Ship.Instance == null || Hub.Ship.Instance.shipObject == null || Hub.Ship.Instance.shipPower.OutOfPower)
			{
				yield return new WaitForSeconds (3f);
				FailTutorial ();
				break;
			}

			if (Hub.Game.GameManager.OutOfBounds)
			{
				FailTutorial ();
				break;
			}
		}
	}
	
	private void PlaceShipInOrbit()
	{
		ShipHandle ship = Hub.Ship.Instance;
		
		// Left of the planet at radius times 1.6, so radius 10 puts the ship 16 units out; it then
		// gets an upward push at the GravityUtils orbit speed for height 6.
		Vector2 posInOrbit = planet.position - Vector2.right * (planet.radius + planet.radius * ORBIT_HEIGHT);
		ship.shipPhysics.Translate(posInOrbit - ship.shipPhysics.position);
		ship.shipPhysics.ApplyForceOnce(Vector2.up * GravityUtils.CaluculateSpeedForOrbit(planet, planet.radius * ORBIT_HEIGHT));
		ship.shipOrbitting.AutoOrbit(planet);
		
		Hub.FlightTutorialSceneManager.FlightCameraBehaviour.ResetCamera();
	}
	
	private void OnPostRender()
	{
		GLMat.vertexColorMat.SetPass(0);

	// Destroyed pickups compare equal to null and are skipped, as in the completion check.
	foreach (GameObject g in Hub.Game.GameManager.PickupSpawner.GetPickupsAroundBody(planet)) {
			if (g != null) {
				GLUtils.DrawSquareReticle (g.transform.position.xz(), new Vector2 (5f, 5f), 1f, 2f, new Color (1f, 0.7f, 0f));
			}
		}

	}
	
	
	protected override void Cleanup()
	{
		base.Cleanup();

		Hub.Camera.Events.onPostRender -= OnPostRender;

		if (spriteMarker != null)
		{
			GameObject.DestroyImmediate(spriteMarker.gameObject);
		}
	}
}
