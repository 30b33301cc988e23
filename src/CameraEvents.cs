using System;
using UnityEngine;

/// <summary>
/// Sits on the main camera and passes its render callback on, so scripts elsewhere can draw after
/// the camera renders.
/// </summary>
public class CameraEvents : MonoBehaviour {

	public event Action onPostRender;

	void OnPostRender() {
		if (onPostRender != null) {
			onPostRender();
		}
	}
}
