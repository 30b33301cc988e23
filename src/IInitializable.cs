using UnityEngine;

/// <summary>
/// Interface for getting involved in an initialization process
/// </summary>
public interface IInitializable {

	/// <summary>
	/// Callers yield on the returned coroutine and read Progress and Finished while it runs.
	/// </summary>
	Coroutine Initialize();

	float Progress { get; }
	bool Finished { get; }

}
