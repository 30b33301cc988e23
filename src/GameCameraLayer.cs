using UnityEngine;

/// <summary>
/// The game's camera layer, at the bottom of the camera system. Each frame it starts from where the
/// main camera is, blends the layers on its object in their order (itself first, then the cutscene
/// layer), and moves the main camera there.
/// </summary>
public class GameCameraLayer : CameraLayer {

	protected void LateUpdate() {
		Camera camera = Camera.main;
		if (camera == null) {
			return;
		}
		Transform cameraTransform = camera.transform;
		CameraPositioning positioning = new CameraPositioning();
		positioning.position = cameraTransform.position;
		positioning.rotation = cameraTransform.rotation;
		positioning.fieldOfView = camera.fieldOfView;
		foreach (CameraLayer layer in GetComponents<CameraLayer>()) {
			positioning = layer.Apply(positioning);
		}
		cameraTransform.position = positioning.position;
		cameraTransform.rotation = positioning.rotation;
		camera.fieldOfView = positioning.fieldOfView;
	}
}
