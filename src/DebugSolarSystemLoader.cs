using UnityEngine;

/// <summary>
/// Simply loads the solar system specified in the inspecter via the solarSystemToLoad field.
/// 
/// Attach this component to any object in a scene and the script will spawn the targetted
/// solar system on awake.
/// 
/// FYI: It's smart to set the script execution order such that the DebugSolarSystemLoader
///		runs after all other components in the scene, since they need to be initialized.
/// </summary>
public class DebugSolarSystemLoader : MonoBehaviour
{
	#region INNER: DATA

	[SerializeField]
	TextAsset solarSystemToLoad;

	#endregion
	#region INNER: IMPLEMENTATION

	protected void Awake()
	{
		// spawn this solar system
		Hub.SolarSystem.Spawner.SpawnSolarSystem(JSON.ToObject<SolarSystemData>(this.solarSystemToLoad.text), string.Empty);
	}

	#endregion
}
