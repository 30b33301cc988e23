// The first scene's outside services: crash reporting, and the analytics tracker of each game
// mode on the screen of that mode.
using System;
using System.Reflection;
using GUINodes;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildServices()
		{
			new GameObject("CrashlyticsInitializer").AddComponent<CrashlyticsInitializer>();
			TrackMode<StateMainGalaxyMap>("Galaxy");
			TrackMode<StateMainGame>("SolarSystem");
			TrackMode<StateMainCustomizeSolarSystem>("Creator");
			TrackMode<StateMainShipMenu>("ShipEditor");
		}

		/// <summary>
		/// The screen of the MAIN state of type T reports the mode each time it shows.
		/// </summary>
		private static void TrackMode<T>(string mode) where T : Nodes.SceneState
		{
			FlurryModeTracker tracker = Main.GetComponentInChildren<T>(true).SceneObjects[0].AddComponent<FlurryModeTracker>();
			FieldInfo type = typeof(FlurryModeTracker).GetField("type", BindingFlags.Instance | BindingFlags.NonPublic);
			type.SetValue(tracker, Enum.Parse(type.FieldType, mode));
		}
	}
}
