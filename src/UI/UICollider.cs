using UnityEngine;

/// <summary>
/// The touch area of a UI element: the box collider on the same object, which UICamera.Raycast hits.
/// </summary>
public class UICollider : MonoBehaviour
{
	/// <summary>
	/// In the object's local space.
	/// </summary>
	public Bounds Bounds
	{
		get
		{
			BoxCollider box = GetComponent<BoxCollider>();
			return new Bounds(box.center, box.size);
		}
	}
}
