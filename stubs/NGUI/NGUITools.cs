// Stand-in for NGUI's NGUITools: the helpers this game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// The object's path from its root, e.g. "UI Root/Panel/Button".
	/// </summary>
	public static string GetHierarchy(GameObject obj)
	{
		string path = obj.name;
		for (Transform parent = obj.transform.parent; parent != null; parent = parent.parent) path = parent.name + "/" + path;
		return path;
	}
}
