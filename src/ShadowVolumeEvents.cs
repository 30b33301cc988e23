using UnityEngine;

// Event carrying a shadow caster or the shadow light for the shadow renderer.
public class ShadowVolumeEvents : MonoBehaviour {

	public Transform shadowCaster;
	public Light shadowLight;

	/// <summary>
	/// Being a MonoBehaviour built with new, this object is an event value only and is never added
	/// to a GameObject.
	/// </summary>
	public ShadowVolumeEvents(Transform trans) {
		shadowCaster = trans;
	}

	public ShadowVolumeEvents(Light shadowlight)
	{
		shadowLight = shadowlight;
	}

	public ShadowVolumeEvents(){
		shadowCaster = null;
		shadowLight = null;
	}

}
