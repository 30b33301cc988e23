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
		// The prefab must be assigned. A new child is spawned on every Awake.
		GameObject temp = (GameObject)Instantiate(prefab);
		temp.transform.parent = this.transform;
		temp.transform.Reset();
	}

	#endregion
}
