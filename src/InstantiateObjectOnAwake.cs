/*
 * On Awake, spawns the prefab as a child of this object and then calls Reset on the instance's
 * transform.
 */
using UnityEngine;

public class InstantiateObjectOnAwake : MonoBehaviour 
{
	#region properties

	/// <summary>
	/// The prefab.
	/// </summary>
	[SerializeField] private GameObject prefab;

	#endregion

	#region Unit API

	void Awake() 
	{
		GameObject instance = (GameObject)Instantiate(prefab);
		instance.transform.parent = this.transform;
		instance.transform.Reset();
	}

	#endregion
}
