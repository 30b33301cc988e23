/*
 * Camera behaviour that hands back the incoming positioning unchanged, so the camera stays where
 * it already is.
 */
using UnityEngine;

public class IdleCameraBehaviour : CameraBehaviour {

	public override CameraPositioning GetPositionAndOrientation(CameraPositioning currentPositioning) {
		currentPositioning.position = currentPositioning.position;
		currentPositioning.rotation = currentPositioning.rotation;
		return currentPositioning;
	}
}
