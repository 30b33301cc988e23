using UnityEngine;

/// <summary>
/// Simple script used for un-rendering the menu scene partly or entirely while the player
/// is in space. 
/// 
/// Often the overlay manager changes more than one ui root pr. overlay, which might not always be
/// intended. This script then serves as a simple controller to turn of what ever's needed.
/// </summary>
public class DeactivateOnEnable : MonoBehaviour 
{
	#region INNER: DATA

	[SerializeField]
	GameObject[] affectedObjects;

	#endregion
	#region INNER: IMPLEMENTATION

	/// <summary>
	/// Hides the targets while this object is enabled and shows them again when it is disabled, so
	/// the two states are always the reverse of each other.
	/// </summary>
	protected void OnEnable()
	{
		SetState(false);
	}

	protected void OnDisable()
	{
		SetState(true);
	}

	protected void SetState(bool active)
	{
		foreach (GameObject current in affectedObjects)
		{
			// Destroyed or unassigned entries are skipped, so a stale array never throws.
			if (current != null)
			{
				current.SetActive(active);
			}
		}
	}

	#endregion
}
