using System;
using System.Collections;
using System.Collections.Generic;
using GameLocalizer;
using UnityEngine;

/// <summary>
/// Downloads the sheets of each locale from the Game Localizer, one locale after another, as
/// url/Language_Country.json. A locale that fails keeps the sheets it had.
/// </summary>
public class LocalizationDownloader : MonoBehaviour
{
	public float Progress { get; private set; }

	public string ProgressRaport { get; private set; }

	public void Download(string url, List<Locale> locales, Action<string, string> onLocale, Action onFinished)
	{
		StartCoroutine(Run(url, locales, onLocale, onFinished));
	}

	private IEnumerator Run(string url, List<Locale> locales, Action<string, string> onLocale, Action onFinished)
	{
		for (int i = 0; i < locales.Count; i++)
		{
			Progress = (float)i / locales.Count;
			ProgressRaport = locales[i].Name;
			WWW request = new WWW(url + "/" + locales[i].Name + ".json");
			yield return request;
			if (string.IsNullOrEmpty(request.error))
			{
				onLocale(locales[i].Name, request.text);
				Debug.Log("[Localization] Downloaded " + locales[i].Name);
			}
			else
			{
				Debug.LogWarning("[Localization] Could not download " + locales[i].Name + ": " + request.error);
			}
		}
		Progress = 1f;
		onFinished();
	}
}
