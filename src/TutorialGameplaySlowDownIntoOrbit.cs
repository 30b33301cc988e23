/*
 * Tutorial chapter where the ship, spawned flying left at START_SPEED, must settle into orbit
 * around the system's first body. A marker coroutine tracks that body on the canvas. Each frame
 * RunTutorial checks the ship: losing it or its power fails after 3 seconds, and auto-orbit or
 * holding near-orbital speed in range completes. Staying out of range too long fails.
 */
using System.Collections;
using UnityEngine;
using SLinq;
using Swizzle;

public class TutorialGameplaySlowDownIntoOrbit : TutorialChapterBase {
	
	const float MAX_ORBITSPEED = 1.1f;
	const float MIN_ORBITSPEED = 0.9f;
	
	const float TIME_FOR_WIN = 0.5f;
	const float MAX_TIME_BEFORE_IN_RANGE = 10f;
	const float MAX_TIME_OUTSIDE_ORBIT = 4f;
	
	const float START_SPEED = 42f;
	
	SystemBody targetBody;
	
	private Transform spriteMarker;
	
	private Vector2 startPosition = new Vector2 (300, 120);
	
	public TutorialGameplaySlowDownIntoOrbit() {
	}
	
	public override void StartTutorial() {
		base.StartTutorial();
		
		
		var ship = Hub.Ship.Instance;
		// The current ship is kept only if alive, powered, within 10 units of startPosition and
		// within 5 of a leftward START_SPEED velocity.
		bool mustRespawn = ship == null || ship.shipObject == null || ship.shipPower.OutOfPower
			|| Vector2.Distance(ship.shipPhysics.position, startPosition) > MAX_TIME_BEFORE_IN_RANGE
				|| Vector2.Distance(ship.shipPhysics.velocity, -Vector2.right * START_SPEED) > 5f;

		Hub.FlightTutorialSceneManager.RequestScene(new FlightTutorialSceneManager.ShipSpawnData()
		                                            {
														position = startPosition,
														forward = -Vector2.right,
														startSpeed = START_SPEED,
                                                        forceRespawn = mustRespawn,
														allowPlanetTap = true
													}, false);
		
		targetBody = Hub.SolarSystem.Instance.bodies.First();

		Coroutines.Run(ManageMarker());
		Coroutines.Run(RunTutorial());
	}
	
	
	private IEnumerator ManageMarker()
	{
		spriteMarker = new GameObject("TargetBodyMarker").transform;
		spriteMarker.gameObject.AddComponent<TransformLookup>();
		
		while (spriteMarker != null)
		{
			Vector3 markerWorldPos = targetBody.positionInterpolated.x0y() + Vector3.forward * targetBody.radius;
			Vector2 markerScreenPos = Camera.main.WorldToScreenPoint(markerWorldPos);
			spriteMarker.position = Canvas.ScreenPosToCanvasPos(markerScreenPos);
			
			yield return null;
		}
	}
	
	
	
	private IEnumerator RunTutorial()
	{
		Timer outOfRangeTimer = new Timer (MAX_TIME_BEFORE_IN_RANGE);
		Timer winTimer = new Timer (TIME_FOR_WIN);
		while (Running)
		{
			ShipHandle ship = Hub.Ship.Instance;
			if (ship == null || ship.shipObject == null || ship.shipPower.OutOfPower)
			{
				yield return new WaitForSeconds (3f);
				FailTutorial ();
				break;
			}

			// In orbit range of the target, auto-orbit wins at once. Otherwise the speed must stay
			// between 90% and 110% of the orbit speed for the current height: a target of 20 gives
			// a band of 18 to 22.
			if (ship.shipOrbitting.TargetBody == targetBody && ship.shipOrbitting.InOrbitRange)
			{

				if (ship.shipOrbitting.AutoOrbitting)
				{
					//win condition
					CompleteTutorial();
					break;
				}

				float orbitSpeed = Mathf.Abs(ship.shipOrbitting.CurrentOrbitSpeed);
				float targetOrbitSpeed = GravityUtils.CaluculateSpeedForOrbit(ship.shipOrbitting.TargetBody, ship.shipOrbitting.CurrentOrbitHeight);
				if (orbitSpeed < targetOrbitSpeed * MAX_ORBITSPEED && orbitSpeed > targetOrbitSpeed * MIN_ORBITSPEED)
				{
					if (!winTimer)
					{
						CompleteTutorial();
						break;
					}
				}
				else
				{
					// Leaving the speed band rebuilds winTimer, so completion needs TIME_FOR_WIN
					// seconds in the band without a break.
					winTimer = new Timer (TIME_FOR_WIN);
				}
				// Each in-range frame re-arms this timer with the 4 second grace, so after first
				// reaching orbit the ship may stay away for 4 seconds instead of the first 10.
				outOfRangeTimer = new Timer (MAX_TIME_OUTSIDE_ORBIT);
			}
			else
			{
				winTimer = new Timer (TIME_FOR_WIN);
				if (!outOfRangeTimer)
				{
					FailTutorial();
					break;
				}
			}

			yield return null;
		}
	}
	
	protected override void Cleanup()
	{
		base.Cleanup();
		
		if (spriteMarker != null)
		{
			GameObject.Destroy(spriteMarker.gameObject);
		}
	}
}
