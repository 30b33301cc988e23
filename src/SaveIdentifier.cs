using UnityEngine;

/// <summary>
/// Componenet that simple provides a unique identifier for an object,
/// useful for tagging save data with its associtaed gameobject.
/// </summary>
public class SaveIdentifier
{
	/// <summary>
	/// The shared identifier I.e. this will be the planet's ID in a universe-wide structure list.
	/// This should always be set.
	/// </summary>
	[JSON.JsonName( "s" )]
	public uint SharedId;

	/// <summary>
	/// A locally-determined id. This is not currently used, but is there as a baseline for perhaps automatic
	/// IDing of player-constructed structures as they are created. This will be some random number that should
	/// be the same across all clients for a given instance creation.
	/// </summary>
	[UnityEngine.SerializeField]
	[JSON.JsonName( "l" )]
	private uint LocalId = 1;

	/// <summary>
	/// Whether or not this object has changed
	/// </summary>
	public bool Dirty
	{
		// The changed flag is stored in LocalId. Any nonzero value reads as dirty, so the default
		// of 1 makes new objects start dirty.
		get { return LocalId != 0; }
		// Setting the flag writes exactly 1 or 0, overwriting whatever value LocalId held before.
		set { LocalId = (uint)( value ? 1 : 0 ); }
	}
}
