using UnityEngine;

public class InjectDependencies : MonoBehaviour
{
	#region Editor Properties

	/// <summary>
	/// The prefab that contains the game's dependencie
	/// </summary>
	[SerializeField] private GameObject dependencies;

	/// <summary>
	/// Whether or not to clean this game object up if a "Dependencies" object already exists
	/// </summary>
	[SerializeField] private bool cleanupAutomatically = true;

	#endregion

	#region Monobehaviour Functions

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Only the first scene to load injects. The copy becomes this object's child, so
		// destroying this object removes it too.
		if (GameObject.FindGameObjectWithTag("Dependencies") == null)
		{
			Debug.Log("<Color=Green>No 'Dependencies' object found so injecting them..</Color>");
			var instance = Instantiate(dependencies) as GameObject;
			instance.transform.parent = transform;
			instance.transform.Reset();
			return;
		}
		else if (cleanupAutomatically)
		{
			// This destroys this object and all its children when the dependencies already exist.
			Destroy(gameObject);
		}
	}

	#endregion
}
