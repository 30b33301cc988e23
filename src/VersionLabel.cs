/*
 * Shows the version string stored in player prefs on the label, or Undefined when none is stored.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class VersionLabel : MonoBehaviour
{
	void Awake()
	{
		string version = PlayerPrefs.GetString("version");

		if(string.IsNullOrEmpty(version))
		{
			version = "Undefined";
		}

		GetComponent<UILabel>().text = new UnlocalizedStringItem(version, StringItem.Effect.NoEffect);
	}
}
