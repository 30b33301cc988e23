/*
 * Keeps an input field and the current solar system's name in step. A newly spawned system shows
 * its stored name, while for the same system the filtered field text is written back into the
 * data. If that text is empty, it falls back to a default string, which receives the user's name
 * when it is localized. Awake registers ProcessInput as the field's post-processor, so typed text
 * is upper-cased, trimmed and filtered.
 */
using UnityEngine;

public class SolarSystemNamer : MonoBehaviour {
	[SerializeField]
	UIInput input;

	[SerializeField]
	bool loadFilterFromResources;

	[SerializeField]
	SerializedString defaultSystemName;

	SolarSystemData lastSystem;

	ProfanityFilter filter;

	protected void Awake()
	{
		filter = new ProfanityFilter(loadFilterFromResources);
		input.postProcessor += ProcessInput;
	}

	protected void OnEnable()
	{
		UpdateText();
	}

	public void UpdateText()
	{
		SolarSystemData data = Hub.SolarSystem.Spawner.SolarSystemInstance == null ? null : Hub.SolarSystem.Spawner.SolarSystemInstance.data;

		// The field is editable only once a system exists and the filter reports Ready.
		input.enabled = data != null && filter.status == ProfanityFilter.Status.Ready;

		if (data != null)
		{
			if (data != lastSystem)
			{
				input.value = data.Name.ToUpper();
			}
			else
			{
				string name = ProcessInput(input.value);

				if (string.IsNullOrEmpty(name))
				{
					StringItem defaultName = defaultSystemName.value;

					if (defaultName is Localization.LocalizedStringItem)
					{
						(defaultName as Localization.LocalizedStringItem).SetParameter("username", new UnlocalizedStringItem(InterstellarProfileManager.CurrentSaveGame.Profile.User.name, 
							StringItem.Effect.NoEffect));
					}


					name = defaultName.Value;
				}

				data.Name = name;

				// The field is not overwritten while selected, so the user's typing is not
				// replaced mid-edit.
				if (!input.selected)
				{
					input.value = name;
				}
			}
		}

		// Remembered so the next call can tell whether the system changed.
		lastSystem = data;
	}

	string ProcessInput(string input)
	{
		return filter.FilterInput(input.ToUpper().Trim());
	}
}
