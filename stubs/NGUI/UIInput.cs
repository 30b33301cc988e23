// Stand-in for NGUI's UIInput as this game's NGUI has it: typed text is appended to the value through the post-processor; Tab selects the next input.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	public GameObject selectOnTab;
	public System.Func<string, string> postProcessor;

	public bool selected { get { return UICamera.selectedObject == gameObject; } }

	void Update()
	{
		if (selected && selectOnTab != null && Input.GetKeyDown(KeyCode.Tab)) UICamera.selectedObject = selectOnTab;
	}

	void OnInput(string text)
	{
		if (!enabled) return;
		value = postProcessor != null ? postProcessor(value + text) : value + text;
	}
}
