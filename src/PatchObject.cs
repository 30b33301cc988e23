using System;
using UnityEngine;

/// <summary>
/// One patch in the gallery grid, filled in by the gallery. Shows the patch's sprite and reports
/// itself through CheckedPatchEvent when its toggle is checked.
/// </summary>
public class PatchObject : MonoBehaviour {

	public GameObject newIcon;
	public GameObject greyOutArea;
	[SerializeField] private UISprite sprite;

	public string SpriteName;
	public SerializedString PatchTitle;
	public SerializedString PatchDescription;
	public string ReplacementKey;
	public string ReplacementValue;
	public bool IsActive;
	public string gridPosition;

	/// <summary>
	/// Run by the gallery once the fields above are set.
	/// </summary>
	public Action OnDataSet;

	void Awake() {
		OnDataSet = ShowData;
		EventDelegate.Add(GetComponent<UIToggle>().onChange, new EventDelegate(this, "ToggleChanged"));
	}

	void ShowData() {
		sprite.spriteName = SpriteName;
	}

	void ToggleChanged() {
		if (UIToggle.current.value) {
			GameEvents.Invoke(new CheckedPatchEvent(this));
		}
	}
}
