// The camera system of the first scene: the main camera, the camera layers and the flight cameras.
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildCameras()
		{
			GameObject cameraSystem = (GameObject)Object.Instantiate(Resources.Load("Cameras/CameraSystem"));
			// The hub's cache outlives a scene; the scene's camera events are the main camera's.
			Hub.Camera.events = cameraSystem.GetComponentInChildren<CameraEvents>();
			Hub.Camera.GameLayer.CrossFade(Hierarchy.GetComponentWithTag<FlightCameraBehaviour>(), 0f);
		}
	}
}
