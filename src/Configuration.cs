using UnityEngine;

/// <summary>
/// The build's settings asset, loaded from Resources/Configuration.
/// </summary>
public class Configuration : ScriptableObjectBase<Configuration>
{
	[SerializeField]
	private string webServiceUrl;
	[SerializeField]
	private string localizationUrl;
	[SerializeField]
	private string androidBundleId;
	[SerializeField]
	private string upsightAndroidAppToken;
	[SerializeField]
	private string upsightAndroidAppSecret;

	/// <summary>
	/// The web service's base address, ending in a slash.
	/// </summary>
	public static string WebServiceUrl { get { return instance.webServiceUrl; } set { instance.webServiceUrl = value; } }

	/// <summary>
	/// The Game Localizer's address, where each locale's sheets are Language_Country.json.
	/// </summary>
	public static string LocalizationUrl { get { return instance.localizationUrl; } set { instance.localizationUrl = value; } }

	public static string AndroiBundleId { get { return instance.androidBundleId; } }

	public static string UpsightAndroidAppToken { get { return instance.upsightAndroidAppToken; } }

	public static string UpsightAndroidAppSecret { get { return instance.upsightAndroidAppSecret; } }
}
