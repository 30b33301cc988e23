// The first scene's debug part: the debug menu with its tabs and the frame-rate counter, and the
// debug loaders that a developer's start parameters ask for.
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildDebug()
		{
			GameObject debug = new GameObject("DebugMenu");
			debug.SetActive(false);
			DebugMenu menu = debug.AddComponent<DebugMenu>();
			Set(menu, "versionStyle", new GUIStyle());
			Set(menu, "debugMenus", new DebugMenuComponent[] { Tab<DebugProfileComponent>(debug, "Profile"), Tab<DebugProgressComponent>(debug, "Progress"),
				Tab<DebugSaveGameComponent>(debug, "Save Game"), Tab<DebugLocalizationComponent>(debug, "Localization"), Tab<DebugLoggingComponent>(debug, "Logging"),
				Tab<DebugSocialComponent>(debug, "Social") });
			debug.AddComponent<DebugFpsCounter>();
			debug.SetActive(true);

			// debug_solar_system=TEMPLATE spawns that system template at once, debug_tutorial=ID starts that tutorial after a second.
			GameObject loaders = new GameObject("DebugLoaders");
			loaders.SetActive(false);
			string system = ParameterGetter.GetParameter("debug_solar_system", null);
			if (system != null)
			{
				Set(loaders.AddComponent<DebugSolarSystemLoader>(), "solarSystemToLoad", Resources.Load<TextAsset>("system_templates/" + system));
			}
			string tutorial = ParameterGetter.GetParameter("debug_tutorial", null);
			if (tutorial != null)
			{
				DebugStartTutorial start = loaders.AddComponent<DebugStartTutorial>();
				Set(start, "waitTime", 1f);
				Set(start, "tutorialId", tutorial);
			}
			loaders.SetActive(true);
		}

		private static T Tab<T>(GameObject menu, string name) where T : DebugMenuComponent
		{
			T tab = AddChild<T>(menu, name);
			Set(tab, "tabName", name);
			return tab;
		}

		/// <summary>
		/// A label showing the text of that key of the localization's text sheet.
		/// </summary>
		private static UILabel TextLabel(GameObject parent, string name, string key)
		{
			UILabel label = AddChild<UILabel>(parent, name);
			label.text = AccountText(key);
			return label;
		}
	}
}
