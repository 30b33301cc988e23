using UnityEngine;

/// <summary>
/// This game's NGUI label: its text is a StringItem from the localization library, so the label lives beside
/// that library rather than in the NGUI stand-in. Parameters are filled into a localized text.
/// </summary>
public class UILabel : UIWidget
{
	public StringItem text;
	public StringItem.Effect stringEffect;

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
