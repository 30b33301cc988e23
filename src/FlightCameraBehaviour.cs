using Swizzle;
using UnityEngine;

/// <summary>
/// The camera in flight. Zoomed in (zoom 1) it is over the ship; overview mode zooms out to the far
/// limit over the whole system, centred on the system's origin, and the centre glides between the
/// two with the zoom.
/// </summary>
public class FlightCameraBehaviour : PanZoomCameraBehaviourBase {

	private bool overviewMode;
	public bool OverviewMode {
		get { return overviewMode; }
		set {
			overviewMode = value;
			ZoomAnimated(value ? 0f : 1f);
		}
	}

	/// <summary>
	/// Leaves overview mode and puts the camera back over the ship at once.
	/// </summary>
	public void ResetCamera() {
		overviewMode = false;
		StopCoroutine("AnimateZoomLevel");
		blockZoom = false;
		ZoomLevel = 1f;
	}

	public override CameraPositioning GetPositionAndOrientation(CameraPositioning currentPositioning) {
		ShipHandle ship = Hub.Ship.Instance;
		if (ship != null && ship.shipObject != null && ship.shipObject.activeInHierarchy) {
			trans.position = Vector3.Lerp(Vector3.zero, ship.shipPhysics.interpolatedPosition.x0y(), ZoomLevel);
		}
		return base.GetPositionAndOrientation(currentPositioning);
	}
}
