/*
 * Each time this component is enabled, shows objectToShow for duration seconds, five by default,
 * and then hides it.
 */
using UnityEngine;
using System.Collections;

public class ShowObjectForSeconds : MonoBehaviour {
	[SerializeField]
	private GameObject objectToShow;
	[SerializeField]
	private float duration = 5f;
	
	IEnumerator ShowObject(){
		objectToShow.SetActive(true);
		yield return new WaitForSeconds(duration);
		objectToShow.SetActive(false);
	}
	
	void OnEnable()
	{
		// Stopping by name first restarts the timer instead of running a second one.
		StopCoroutine("ShowObject");
		StartCoroutine("ShowObject");
	}
}
