using UnityEngine;

/// <summary>
/// One blip of a cargo bar, lit or dark.
/// </summary>
public class BlipToggleUI : MonoBehaviour {

	[SerializeField]
	private GameObject onGraphic;

	public void TurnOn() {
		onGraphic.SetActive(true);
	}

	public void TurnOff() {
		onGraphic.SetActive(false);
	}
}
