using UnityEngine;

/// <summary>
/// A step of the game's start: InitializerState calls Initialize and waits until Finished.
/// </summary>
public abstract class Initializer : MonoBehaviour
{
	public abstract bool Finished { get; }

	public abstract void Initialize();
}
