using UnityEngine;

/// <summary>
/// One way of placing the camera. A camera layer blends in what its behaviours return, each by its
/// own weight.
/// </summary>
public abstract class CameraBehaviour : MonoBehaviour {

	/// <summary>
	/// Returns where the camera should be, given where the layers below have placed it this frame.
	/// </summary>
	public abstract CameraPositioning GetPositionAndOrientation(CameraPositioning currentPositioning);
}
