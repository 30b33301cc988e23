// The host's part of the first scene: the objects a Unity scene would hold.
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
			EngineLoop.Reset();
			BuildInterface();
			BuildAccounts();
			BuildCameras();
			BuildFlight();
			Debug.Log("scene built");
		}

		// Each part of the scene is built in its own file.
		static partial void BuildInterface();
		static partial void BuildAccounts();
		static partial void BuildCameras();
		static partial void BuildFlight();

		/// <summary>
		/// Clicks the active button of that name, as a tap on it would; false when there is none.
		/// </summary>
		public static bool Click(string name)
		{
			GameObject button = GameObject.Find(name);
			if (button == null)
			{
				return false;
			}
			UICamera.Click(button);
			EngineLoop.RunFor(0.1f);
			return true;
		}
	}
}
