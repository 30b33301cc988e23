// Stand-in for NGUI's UICamera: hands the player's clicks and typing to UI objects and finds the collider under a screen point.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();

	public static GameObject selectedObject;

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	/// <summary>
	/// A tap on the object: it becomes selected, is pressed and released, then clicked.
	/// </summary>
	public static void Click(GameObject go)
	{
		selectedObject = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Typed text goes to the selected object.
	/// </summary>
	public static void Type(string text)
	{
		if (selectedObject != null) selectedObject.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
	}

	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		foreach (UICamera uiCamera in list)
		{
			Camera cam = uiCamera.GetComponent<Camera>();
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(inPos), out hit, Mathf.Infinity, -1)) return true;
		}
		hit = new RaycastHit();
		return false;
	}
}
