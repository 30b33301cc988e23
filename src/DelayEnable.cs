/*
 * Each time the component is enabled, it hides all direct children, then reactivates them once the
 * Timer built from delay stops evaluating true. Disabling it stops the pending wait.
 */
using UnityEngine;
using System.Collections;

public class DelayEnable : MonoBehaviour
{
	[SerializeField] private float delay = 0.2f;

	private void OnEnable()
	{
		SetActive(false);
		// The coroutine is started by name so that the string-based StopCoroutine in OnDisable can
		// cancel it.
		StartCoroutine("WaitAndEnable");
	}

	private void OnDisable()
	{
		StopCoroutine("WaitAndEnable");
	}

	private IEnumerator WaitAndEnable()
	{
		Timer t = new Timer(delay, true);
		while (t)
		{
			yield return null;
		}

		SetActive(true);
	}

	private void SetActive(bool active)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(active);
		}
	}
}
