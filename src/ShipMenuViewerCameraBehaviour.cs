/*
 * Supplies the camera position and rotation it stores, moving them to a target transform either at
 * once or over 0.8 seconds with ease-out.
 */
using System.Collections;

using UnityEngine;

public class ShipMenuViewerCameraBehaviour : CameraBehaviour
{
    private static float CROSSFADE_TIME = 0.8f;

    private Vector3 camPos;
    private Quaternion camRot;

	public void SetTransform(Transform trans, bool instant = false) {
		if(instant) {
			camPos = trans.position;
			camRot = trans.rotation;
			return;
		}
		StopCoroutine("LerpTransform");
		// Any running glide is stopped first and the new one starts from the current values, so
		// retargeting mid-glide continues without a jump.
		StartCoroutine("LerpTransform", trans);
	}

    public override CameraPositioning GetPositionAndOrientation(CameraPositioning currentPositioning)
    {
        currentPositioning.position		= camPos;
        currentPositioning.rotation      = camRot;

        return currentPositioning;
    }
	
	private IEnumerator LerpTransform(Transform endTrans) {
		Timer t = new Timer(CROSSFADE_TIME, true);
		Vector3 startPos		= camPos;
		Quaternion startRot		= camRot;
		while(t) {
			float easedProgress		= Easing.EaseOutQuad(0, 1, t.progress);
			camPos					= Vector3.Lerp(startPos, endTrans.position, easedProgress);
			camRot					= Quaternion.Lerp(startRot, endTrans.rotation, easedProgress);
			yield return null;
		}
		// Sets the exact target once the timer ends.
		camPos = endTrans.position;
		camRot = endTrans.rotation;
	}
}
