// Stand-in for NGUI's UIInput as this game's NGUI has it: typed text is appended to the value through the post-processor and
// raises onChange; Return submits (the input is let go, then onSubmit runs); Tab selects the next input.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	public GameObject selectOnTab;
	public System.Func<string, string> postProcessor;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	public bool selected { get { return UICamera.selectedObject == gameObject; } }

	void Update()
	{
		if (selected && selectOnTab != null && Input.GetKeyDown(KeyCode.Tab)) UICamera.selectedObject = selectOnTab;
		if (selected && Input.GetKeyDown(KeyCode.Return))
		{
			UICamera.selectedObject = null;
			EventDelegate.Execute(onSubmit);
		}
	}

	void OnInput(string text)
	{
		if (!enabled) return;
		value = postProcessor != null ? postProcessor(value + text) : value + text;
		EventDelegate.Execute(onChange);
	}
}
