using System;
using System.Collections.Generic;
using System.Globalization;
using GameLocalizer;
using UnityEngine;

/// <summary>
/// Keeps the translations of the current locale: sheets of texts by key. Each locale's sheets
/// are a JSON object {sheet: {key: text}} in Resources/Localization/Language_Country; those
/// downloaded from the Game Localizer (Configuration.LocalizationUrl) take their place. Files that
/// use the nested types import them with "using static Localization;".
/// </summary>
public class Localization : MonoBehaviour
{
	public const string FOLDER = "Localization";

	public class Index
	{
		public readonly List<Locale> locales = new List<Locale>();
		/// <summary>
		/// The locale of the device's language, else English, else the first.
		/// </summary>
		public Locale environmentLocale;
	}

	/// <summary>
	/// A setting kept as a translation, so it can differ by locale; the default when there is none.
	/// </summary>
	public class Bool
	{
		private readonly string sheet;
		private readonly string key;
		private readonly bool defaultValue;

		public Bool(string sheet, string key, bool defaultValue)
		{
			this.sheet = sheet;
			this.key = key;
			this.defaultValue = defaultValue;
		}

		public bool Value
		{
			get
			{
				bool value;
				return bool.TryParse(Translate(sheet, key), out value) ? value : defaultValue;
			}
		}

		public static implicit operator bool(Bool setting)
		{
			return setting.Value;
		}
	}

	/// <summary>
	/// The translation of a key, its {name} parameters filled with the texts set for them. A key
	/// without translation shows as the key.
	/// </summary>
	public class LocalizedStringItem : StringItem
	{
		private readonly string sheet;
		private readonly string key;
		private readonly Dictionary<string, StringItem> parameters = new Dictionary<string, StringItem>();

		public LocalizedStringItem(string sheet, string key, Effect effect) : base(effect)
		{
			this.sheet = sheet;
			this.key = key;
		}

		public void SetParameter(string name, StringItem value)
		{
			parameters[name] = value;
		}

		protected override string Text
		{
			get
			{
				string text = Translate(sheet, key) ?? key;
				foreach (KeyValuePair<string, StringItem> parameter in parameters)
				{
					text = text.Replace("{" + parameter.Key + "}", parameter.Value.Value);
				}
				return text;
			}
		}
	}

	public static class MeasurementHelper
	{
		public enum UnitType { METERS, Kilometers, Miles, AstronomicalUnits }

		public enum SystemType { Metric, Imperial }

		private static double Meters(UnitType type)
		{
			switch (type)
			{
				case UnitType.Kilometers: return 1000.0;
				case UnitType.Miles: return 1609.344;
				case UnitType.AstronomicalUnits: return 149597870700.0;
				default: return 1.0;
			}
		}

		public static float Convert(float value, UnitType from, UnitType to)
		{
			return (float)(value * Meters(from) / Meters(to));
		}
	}

	public static event Action onLocalizationLoaded;

	public static bool loadingFinished { get; private set; }

	public static bool downloadFinished { get; private set; }

	public static Index currentIndex { get; private set; }

	private static Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();
	private static readonly Dictionary<string, string> downloaded = new Dictionary<string, string>();

	private Locale current;

	public static bool HasTranslation(string sheet, string key)
	{
		return Translate(sheet, key) != null;
	}

	private static string Translate(string sheet, string key)
	{
		Dictionary<string, string> texts;
		string text;
		return sheets.TryGetValue(sheet, out texts) && texts.TryGetValue(key, out text) ? text : null;
	}

	protected void Awake()
	{
		currentIndex = new Index();
		foreach (UnityEngine.Object asset in Resources.LoadAll(FOLDER))
		{
			string[] parts = asset.name.Split('_');
			currentIndex.locales.Add(new Locale {
				language = (Language)Enum.Parse(typeof(Language), parts[0]),
				country = (Country)Enum.Parse(typeof(Country), parts[1])
			});
		}
		string deviceLanguage = CultureInfo.CurrentUICulture.EnglishName;
		currentIndex.environmentLocale = currentIndex.locales.Find(l => deviceLanguage.StartsWith(l.language.ToString()))
			?? currentIndex.locales.Find(l => l.language == Language.English)
			?? (currentIndex.locales.Count > 0 ? currentIndex.locales[0] : new Locale { language = Language.English, country = Country.USA });
		ChangeLanguage(currentIndex.environmentLocale);
		downloadFinished = true;
	}

	public void ChangeLanguage(Locale locale)
	{
		current = locale;
		string json;
		if (!downloaded.TryGetValue(locale.Name, out json))
		{
			TextAsset asset = Resources.Load<TextAsset>(FOLDER + "/" + locale.Name);
			json = asset != null ? asset.text : "{}";
		}
		sheets = JSON.ToObject<Dictionary<string, Dictionary<string, string>>>(json);
		loadingFinished = true;
		if (onLocalizationLoaded != null)
		{
			onLocalizationLoaded();
		}
	}

	/// <summary>
	/// Downloads every locale's sheets again, then shows the current locale from them.
	/// </summary>
	public void ForceWebReload(Action callback)
	{
		downloadFinished = false;
		LocalizationDownloader downloader = gameObject.AddComponent<LocalizationDownloader>();
		downloader.Download(Configuration.LocalizationUrl, currentIndex.locales, delegate(string name, string json) {
			downloaded[name] = json;
		}, delegate {
			Destroy(downloader);
			downloadFinished = true;
			ChangeLanguage(current);
			if (callback != null)
			{
				callback();
			}
		});
	}
}
