// The host's part of the first scene: the objects a Unity scene would hold.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		/// <summary>
		/// Starts a fresh scene: the engine's objects cleared, then the scene's objects created.
		/// </summary>
		public static void Build()
		{
			// The objectives of the game before end, so none goes on listening to the new scene's events.
			Hub.Ship.Objectives.Stop();
			EngineLoop.Reset();
			// As in a new process, the game's hubs find the new scene's objects.
			foreach (FieldInfo hub in typeof(Hub).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				hub.SetValue(null, typeof(Component).IsAssignableFrom(hub.FieldType) ? null : Activator.CreateInstance(hub.FieldType));
			}
			// Time held by the objects of the scene before is let go.
			((IDictionary)typeof(TimeManager).GetField("modifiers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			// The build's version, which a device build stores at its start for the About page.
			PlayerPrefs.SetString("version", typeof(VersionLabel).Assembly.GetName().Version.ToString(3));
			BuildInterface();
			BuildAccounts();
			BuildCameras();
			BuildFlight();
			BuildDesigner();
			BuildTrackers();
			BuildServices();
			BuildDebug();
			BuildHud();
			BuildTutorials();
			BuildObjectives();
			Debug.Log("scene built");
		}

		// Each part of the scene is built in its own file.
		static partial void BuildInterface();
		static partial void BuildAccounts();
		static partial void BuildCameras();
		static partial void BuildFlight();
		static partial void BuildDesigner();
		static partial void BuildTrackers();
		static partial void BuildServices();
		static partial void BuildDebug();
		static partial void BuildHud();
		static partial void BuildTutorials();
		static partial void BuildObjectives();

		/// <summary>
		/// Clicks the active button of that name, as a tap on it would; false when there is none or
		/// it is scaled to nothing (a hidden window's).
		/// </summary>
		public static bool Click(string name)
		{
			GameObject button = GameObject.Find(name);
			if (button == null || button.transform.lossyScale == Vector3.zero)
			{
				return false;
			}
			UICamera.Click(button);
			EngineLoop.RunFor(0.1f);
			return true;
		}
	}
}
