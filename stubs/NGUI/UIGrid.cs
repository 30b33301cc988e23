// Stand-in for NGUI's UIGrid as this game's NGUI has it: lists its child transforms, by name when sorted, and lines them up in a row.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum SortMode { None, SortedAlphabetically }

	public SortMode sortMode;
	public float cellWidth = 200f;

	public List<Transform> GetElements()
	{
		List<Transform> elements = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) elements.Add(transform.GetChild(i));
		if (sortMode == SortMode.SortedAlphabetically) elements.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return elements;
	}

	public void Reposition()
	{
		List<Transform> elements = GetElements();
		for (int i = 0; i < elements.Count; i++) elements[i].localPosition = new Vector3(i * cellWidth, 0f, 0f);
	}
}
