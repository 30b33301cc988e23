/*
 * Camera behaviour that listens for ViewCBEvent while enabled. A valid event with a body stores
 * that body's position and radius and fades this behaviour's camera layer to 1; an invalid event
 * fades it to 0.
 */
using UnityEngine;

public class ViewCBCameraBehaviour : CameraBehaviour {

	[SerializeField]
	private Vector3 offset;
	[SerializeField]
	private CameraLayer cameraLayer;

	private float radius;
	private Vector3 lookAtPos;

	[SerializeField]
	private float fadeTime = 1;

	protected void OnEnable() {
		GameEvents.Subscribe<ViewCBEvent>(ViewCB);
	}

	protected void OnDisable() {
		GameEvents.Unsubscribe<ViewCBEvent>(ViewCB);
	}

	private void ViewCB(ViewCBEvent evt) {
		if (evt.Valid) {
			if (evt.BodyData != null) {
				ViewPlanet(evt.BodyData);
			}
			else if (evt.RingData != null) {
				ViewRing(evt.RingData);
			}

			cameraLayer.Blend(this, 1f, fadeTime);
		} else
		{
			cameraLayer.Blend(this, 0f, fadeTime);
		}
	}

	private void ViewPlanet(SystemBody body) {

		radius = body.radius;
		lookAtPos = body.transform.position;

	}

	private void ViewRing(SystemRingData ring) {

	}

	public override CameraPositioning GetPositionAndOrientation(CameraPositioning currentPositioning) {

		// The offset is scaled by the body radius: an offset of (0,1,-3) with radius 2 puts the
		// camera 2 up and 6 back from the body.
		transform.position = lookAtPos + offset*radius;
		transform.LookAt(lookAtPos);
		
		Vector3 rot = transform.rotation.eulerAngles;
		// Zeroing the yaw keeps the pitch toward the body but always heads along world +Z.
		rot.y = 0;
		transform.rotation = Quaternion.Euler(rot);

		// Moves a tenth of the remaining way on each call, so the gap halves after about seven
		// calls.
		currentPositioning.position = Vector3.Lerp(currentPositioning.position, transform.position, 0.1f);
		currentPositioning.rotation = Quaternion.Lerp(currentPositioning.rotation, transform.rotation, 0.1f);

		return currentPositioning;

	}
}
