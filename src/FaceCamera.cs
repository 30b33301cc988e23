using UnityEngine;

/// <summary>
/// Updates attached game object to face the current main camera
/// </summary>
public class FaceCamera : MonoBehaviour
{
	/// <summary>
	/// Added to the running angle each frame, so the values are degrees per second.
	/// </summary>
	[SerializeField] private Vector3 rotationAnimation;
	[SerializeField] private Vector3 rotationOffset;
	[SerializeField] private bool useCameraUp;

	private Transform _trans;
	private Vector3 currRot;

	private Transform trans { get { if (_trans == null) { _trans = transform; } return _trans; } }

	/// <summary>
	/// Reset rotation on OnEnable
	/// </summary>
	void OnEnable()
	{
		// The spin restarts from zero every time the object is enabled.
		currRot = Vector3.zero;
	}

	// Update is called once per frame
	void Update() 
	{
		Vector3 camPos = Camera.main.transform.position;
		currRot += rotationAnimation * Time.deltaTime;

		// The look rotation points local +Z at the camera. The offset and then the spin are
		// applied on top of it, in that order.
		Quaternion rotation = Quaternion.LookRotation(camPos - transform.position, useCameraUp ? Camera.main.transform.up : Vector3.up) * 
				Quaternion.Euler(rotationOffset) *
				Quaternion.Euler(currRot);

		trans.rotation = rotation;
	}
}
