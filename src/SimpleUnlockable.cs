using UnityEngine;

/// <summary>
/// Unlockable asset whose id and starting lock are set in the inspector.
/// </summary>
public class SimpleUnlockable : ScriptableObject, IUnlockable {

	[SerializeField] private int _uId;
	[SerializeField] private bool _startsLocked = true;

	public int UId { get { return _uId; } }
	public bool StartsLocked { get { return _startsLocked; } }
}
