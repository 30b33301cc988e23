/*
 * Moves this transform to a configured position when the selected body's type has at most one arch
 * type, and back to its starting local position otherwise. It listens for selection changes from
 * Awake to OnDestroy and rechecks on each enable.
 */
using UnityEngine;

public class MoveOnArchTypeVariations : MonoBehaviour
{
	[SerializeField] private Vector3 noTypesAvailablePosition;
	private Vector3 origPos;

	void Awake()
	{
		origPos = transform.localPosition;
		SolarSystemBuilderSelection.BodySelectionChanged += BodySelectionChanged;
	}

	void OnDestroy()
	{
		SolarSystemBuilderSelection.BodySelectionChanged -= BodySelectionChanged;
	}

	void OnEnable()
	{
		BodySelectionChanged(SolarSystemBuilderSelection.selectedBody);
	}

	void BodySelectionChanged(SystemBodyData body)
	{
		// A null selection leaves the position where it is.
		if(body != null)
		{
			int numberOfTypes = SystemBodyLibrary.GetArchTypes(body.metaInfo.type).Length;
			transform.localPosition = (numberOfTypes > 1) ? origPos : noTypesAvailablePosition;
		}
	}
}
