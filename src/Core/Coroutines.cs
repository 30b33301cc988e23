using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is no MonoBehaviour, on a hidden object kept across scene loads.
/// </summary>
public static class Coroutines
{
	private class Runner : MonoBehaviour
	{
	}

	private static Runner runner;

	public static Coroutine Run(IEnumerator routine)
	{
		if (runner == null)
		{
			GameObject gameObject = new GameObject("Coroutines");
			Object.DontDestroyOnLoad(gameObject);
			runner = gameObject.AddComponent<Runner>();
		}
		return runner.StartCoroutine(routine);
	}
}
