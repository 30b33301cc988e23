/*
 * Tutorial chapter that marks the system's second body. StartTutorial starts a coroutine that
 * creates a lookup marker and each frame projects it onto the canvas, one radius along +Z from the
 * body's interpolated position. Nothing here completes or fails the chapter. Cleanup destroys the
 * marker immediately, which ends the loop.
 */
using System.Collections;
using UnityEngine;
using SLinq;
using Swizzle;

public class TutorialGameplayTargetPlanet : TutorialChapterBase
{
	private Transform spriteMarker;
	
	
	private SystemBody targetBody;
	
	
	public TutorialGameplayTargetPlanet()
	{
	}
	
	public override void StartTutorial()
	{
		base.StartTutorial();


		targetBody = Hub.SolarSystem.Instance.bodies.Skip(1).First();

		Coroutines.Run(ManageMarker());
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
	
	
	
	protected override void Cleanup()
	{
		base.Cleanup();
		
		if (spriteMarker != null)
		{
			GameObject.DestroyImmediate(spriteMarker.gameObject);
		}
	}
}
