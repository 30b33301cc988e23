/*
 * Camera behaviour that turns the camera to face a target transform and sets a stored field of
 * view. It keeps the incoming position, or uses this object's position when useTransformPos is
 * set. With no target, the positioning passes through unchanged.
 */
using UnityEngine;

public class LookAtCameraBehaviour : CameraBehaviour {

	public Transform Target { get; set; }
	[SerializeField]
	private bool useTransformPos;
	private Transform trans;

	[SerializeField]
	private float fov = 60;
	public float Fov { get { return fov; } set { fov = value; } }

	#region MonoBehaviour functions

	/// <summary>
	/// Caches the transform that is read when useTransformPos is on.
	/// </summary>
	void Awake() {
		this.trans = this.transform;
	}

	#endregion

	public override CameraPositioning GetPositionAndOrientation(CameraPositioning currentPositioning) {
		if(Target != null) {
			// The look direction is taken from the position the camera is put at.
			currentPositioning.position = useTransformPos ? trans.position : currentPositioning.position;
			currentPositioning.rotation = Quaternion.LookRotation(Target.position - currentPositioning.position);
			currentPositioning.fieldOfView = fov;
		}
		return currentPositioning;
	}
}
