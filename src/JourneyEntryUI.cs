using UnityEngine;

/// <summary>
/// One stop on the journey overview's line; shown once the line has been drawn up to it.
/// </summary>
public abstract class JourneyEntryUI : MonoBehaviour
{
	[SerializeField] private GameObject content;
	[SerializeField] private GameObject currentMarker;

	public JourneyData.JourneyEntry? Data { get; set; }
	public bool IsCurrent { get; set; }

	public virtual void Show()
	{
		content.SetActive(true);
		currentMarker.SetActive(IsCurrent);
	}
}
