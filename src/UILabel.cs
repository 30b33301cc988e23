using UnityEngine;

/// <summary>
/// This game's NGUI label: its text is a StringItem from the localization library. Parameters are
/// filled into a localized text.
/// </summary>
public class UILabel : UIWidget
{
	public StringItem.Effect stringEffect;

	/// <summary>
	/// The text the scene gives the label: a key of the localization's sheets, else a plain text.
	/// </summary>
	[SerializeField]
	private SerializedString sceneText;
	private StringItem shown;

	public StringItem text
	{
		get { return shown ?? (sceneText == null ? null : sceneText.value); }
		set { shown = value; }
	}

	public string localizedText
	{
		get { return text == null ? string.Empty : text.Value; }
	}

	public void SetParameter(string key, StringItem value)
	{
		Localization.LocalizedStringItem localized = text as Localization.LocalizedStringItem;
		if (localized != null) localized.SetParameter(key, value);
	}
}
