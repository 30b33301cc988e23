/*
 * Tutorial chapter for the slingshot launch. StartTutorial requests a one-planet scene with
 * pickups, with the ship at startPosition facing left almost at rest. It then arms slingshot input
 * and creates a lookup marker. RunTutorial completes once a ship exists and slingshot input is no
 * longer active, and until then places the marker to guide the drag.
 */
using System.Collections;
using UnityEngine;
using Swizzle;

public class TutorialGameplaySlingshot : TutorialChapterBase {
	private const float MIN_SPEED_FOR_SUCCES = 50f;
	
	private FlightInput flightInput;
	
	
	private Vector2 startPosition = new Vector2 (400f, 120f);
	
	private Transform spriteMarker;
	
	public TutorialGameplaySlingshot()
	{
	}
	
	public override void StartTutorial()
	{
		base.StartTutorial();

		FlightTutorialSceneManager.ShipSpawnData shipSpawnData = new FlightTutorialSceneManager.ShipSpawnData()
		{
			position = startPosition,
			forward = -Vector2.right,
			startSpeed = 0.1f
		};
		
		FlightTutorialSceneManager.SceneSettings sceneSettings = new FlightTutorialSceneManager.SceneSettings()
		{
			forceSceneType = FlightTutorialSceneManager.SceneType.OnePlanet,
			spawnPickups = true,
			lightDirection = -Vector2.up,
			lightIntensity = 0.5f
		};
		
		Hub.FlightTutorialSceneManager.RequestScene(shipSpawnData, sceneSettings, false);
		
		
		flightInput = Hierarchy.GetComponentWithTag<FlightInput>();
		flightInput.InitSlingshot();
		
		spriteMarker = new GameObject("SlingshotMarker").transform;
		spriteMarker.gameObject.AddComponent<TransformLookup>();
		
		Coroutines.Run(RunTutorial());
	}
	
	
	
	private IEnumerator RunTutorial()
	{
		yield return null;
		
		while (Running)
		{
			
			if (Hub.Ship.Instance != null && !flightInput.Slingshotting)
			{
				CompleteTutorial();
				break;
			}
			
			
			
			if (flightInput.SlingshotStartedAdjusting)
			{
				// After adjusting starts, the marker is parked far off-screen rather than
				// destroyed, because Cleanup still destroys it.
				spriteMarker.position = new Vector3(-999999, -999999, -999999);
			}
			else if (Hub.Ship.Instance != null)
			{
				//ship speed direction is cross
				ShipHandle ship = Hub.Ship.Instance;
				Vector2 shipDir = ship.shipPhysics.velocity.normalized;
				Vector2 shipPos = ship.shipPhysics.position;
				
				// Behind the ship, against the input direction by the input distance, minus 5
				// units along shipDir.Right(); x0y lifts the 2D point into 3D before it is
				// projected to the screen.
				Vector3 markerWorldPos = (shipPos - flightInput.SlingshotInputDirection * flightInput.SlingshotInputDistance - shipDir.Right() * 5f).x0y();
				
				
				Vector2 markerScreenPos = Camera.main.WorldToScreenPoint(markerWorldPos);
				spriteMarker.position = Canvas.ScreenPosToCanvasPos(markerScreenPos);
				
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
