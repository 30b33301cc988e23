using UnityEngine;

/// <summary>
/// Where the camera is, which way it looks and its field of view. Camera behaviours take the
/// positioning the layers below made and return their own.
/// </summary>
public struct CameraPositioning {
	public Vector3 position;
	public Quaternion rotation;
	public float fieldOfView;
}
