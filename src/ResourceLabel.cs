using UnityEngine;
using System.Collections;

/// <summary>
/// Counts the label up or down to a resource's new value over half a second whenever that value
/// changes.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class ResourceLabel : MonoBehaviour
{
	const float COUNT_DURATION = 0.5f;

	[SerializeField]
	ResourceType resource;

	int prevValue;
	int newValue;

	UILabel label;
	UnlocalizedStringItem stringItem;


	void Awake()
	{
		label = GetComponent<UILabel>();
		stringItem = new UnlocalizedStringItem("0");
	}

	void OnEnable()
	{
		Refresh(true);
		StartCoroutine("SlowUpdate");
	}
	void OnDisable()
	{
		StopCoroutine("SlowUpdate");
	}

	IEnumerator SlowUpdate()
	{
		while(true)
		{
			// Polled once per frame; a change starts a new count from the last shown value.
			newValue = Hub.Resources.GetResource(resource);
			if(prevValue != newValue)
			{
				Refresh();
				// Stored after Refresh starts the coroutine; the coroutine only reads the values
				// once it first runs, so it still sees the new value.
				prevValue = newValue;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Instantly shows the resource's value at once; otherwise the label counts to it.
	/// </summary>
	void Refresh(bool instantly = false)
	{
		// Stopping first keeps only one count running when the value changes mid-count.
		StopCoroutine("RefreshAnim");
		if(instantly)
		{
			prevValue = newValue = Hub.Resources.GetResource(resource);
			stringItem.text = newValue.ToString();
			label.text = stringItem;
			return;
		}
		StartCoroutine("RefreshAnim");
	}

	IEnumerator RefreshAnim()
	{
		Timer t = new Timer(COUNT_DURATION, true);

		// The count goes on from the number shown, also when an earlier count was cut short.
		int from = int.Parse(stringItem.text);
		int to = newValue;

		while(t)
		{
			// The cast truncates toward zero, so a count from 0 to 10 at progress 0.55 shows 5.
			stringItem.text = ((int)Mathf.Lerp(from, to, t.progress)).ToString();
			label.text = stringItem;

			yield return null;
		}

		// Ensures the exact target is shown, since the truncated lerp may never reach it.
		stringItem.text = to.ToString();
		label.text = stringItem;
	}
}
