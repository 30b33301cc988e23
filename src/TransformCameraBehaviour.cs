/*
 * Camera behaviour that copies this object's world position, its rotation and a stored field of
 * view; Awake caches the transform, so it must run first.
 */
using UnityEngine;

public class TransformCameraBehaviour : CameraBehaviour {

	private Transform trans;

	[SerializeField]
	private float fov = 60;

	#region MonoBehaviour functions

	void Awake() {
		this.trans = this.transform;
	}

	#endregion

	public override CameraPositioning GetPositionAndOrientation(CameraPositioning currentPositioning) {
		currentPositioning.position = trans.position;
		currentPositioning.rotation = trans.rotation;
		currentPositioning.fieldOfView = fov;
		return currentPositioning;
	}
}
