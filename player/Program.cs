// The host's part: builds the first scene, then runs the stand-in engine's frame loop, fed by
// device input read from standard input, one event a line.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		private const string Help = "commands: tap X Y | tap OBJECT | hold X Y SECONDS | key NAME [SECONDS] | click BUTTON | type INPUT TEXT | wait SECONDS | status | quit";

		public static int Main(string[] args)
		{
			ParameterGetter.Parameters = args;
			// The Facebook account signed in on the device, if one is given.
			FacebookCombo.userId = ParameterGetter.GetParameter("facebook_user", null);
			FacebookCombo.userName = FacebookCombo.userId;
			GameScene.ServerStore = "gameserver.json";
			GameScene.Build();
			EngineLoop.RunFor(1f);
			Console.WriteLine(Help);
			string screens = PrintScreens(null);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				if (words[0] == "quit")
				{
					break;
				}
				try
				{
					if (!Device.Apply(words))
					{
						Console.WriteLine(Help);
					}
					screens = PrintScreens(screens);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
				}
			}
			Application.Quit();
			// The saves sent on quitting get their answers.
			EngineLoop.RunFor(0.5f);
			return 0;
		}

		/// <summary>
		/// Prints the machines' active states when they changed, as the screen would show them.
		/// </summary>
		private static string PrintScreens(string before)
		{
			string now = string.Format("[MAIN {0}] [ACCOUNT {1}] [POPUP {2}] [PAUSE {3}]", Name(GameScene.Main), Name(GameScene.Account), Name(GameScene.Popup), Name(GameScene.Pause));
			if (now != before)
			{
				Console.WriteLine(now);
				GUINodes.PopupState popup = GameScene.Popup.Current as GUINodes.PopupState;
				if (popup != null)
				{
					// What the popup says, and its buttons.
					foreach (UILabel label in popup.Screen.GetComponentsInChildren<UILabel>())
					{
						Console.WriteLine("  " + label.localizedText);
					}
					foreach (UIButton button in popup.Screen.GetComponentsInChildren<UIButton>())
					{
						Console.WriteLine("  [" + button.name + "]");
					}
				}
			}
			return now;
		}

		private static string Name(Nodes.Machine machine)
		{
			return machine.Current == null ? "-" : machine.Current.GetType().Name;
		}
	}

	/// <summary>
	/// The device stand-in: turns one typed event into engine input and runs the frames it lasts.
	/// </summary>
	public static class Device
	{
		public static bool Apply(string[] words)
		{
			switch (words[0])
			{
				case "wait":
					EngineLoop.RunFor(Number(words, 1, 1f));
					return true;
				case "tap":
					float x;
					if (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
					{
						// A tap on where the named object is seen.
						GameObject seen = GameObject.Find(words[1]);
						if (seen == null)
						{
							return false;
						}
						Press(Camera.main.WorldToScreenPoint(seen.transform.position), 0.1f);
						return true;
					}
					Press(new Vector3(x, Number(words, 2, 0f)), 0.1f);
					return true;
				case "hold":
					Press(new Vector3(Number(words, 1, 0f), Number(words, 2, 0f)), Number(words, 3, 1f));
					return true;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
					Input.SetKey(key, true);
					EngineLoop.RunFor(Number(words, 2, 0.1f));
					Input.SetKey(key, false);
					EngineLoop.RunFor(0.1f);
					return true;
				case "click":
					return GameScene.Click(words[1]);
				case "status":
					PrintShip();
					PrintLabels();
					return true;
				case "type":
					// The field's old text is cleared first, then the text typed.
					UICamera.selectedObject = GameObject.Find(words[1]);
					UIInput field = UICamera.selectedObject == null ? null : UICamera.selectedObject.GetComponent<UIInput>();
					if (field != null)
					{
						field.value = string.Empty;
					}
					UICamera.Type(string.Join(" ", words, 2, words.Length - 2));
					EngineLoop.RunFor(0.1f);
					return UICamera.selectedObject != null;
			}
			return false;
		}

		/// <summary>
		/// What the flight HUD would show: where the ship is, how fast, its power and health.
		/// </summary>
		private static void PrintShip()
		{
			ShipHandle ship = Hub.Ship.Spawner == null ? null : Hub.Ship.Instance;
			if (ship == null || ship.shipObject == null || !ship.shipObject.activeInHierarchy)
			{
				Console.WriteLine("no ship");
				return;
			}
			Vector3 screen = Camera.main.WorldToScreenPoint(ship.shipObject.transform.position);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ship at {0} (screen {1:0} {2:0}), velocity {3}, power {4:0.#}/{5:0.#}, health {6:0%}",
				ship.shipPhysics.position, screen.x, screen.y, ship.shipPhysics.velocity, ship.shipPower.Power, ship.shipPower.PowerCapacity, ship.shipHealth.Progress));
			// The system's exit, where the screen shows it.
			SystemExit exit = Hub.SolarSystem.ExitSpawner.SystemExitInstance;
			if (exit != null)
			{
				screen = Camera.main.WorldToScreenPoint(exit.transform.position);
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "exit at {0} (screen {1:0} {2:0})", exit.position, screen.x, screen.y));
			}
		}

		/// <summary>
		/// What the labels of the main screen say.
		/// </summary>
		private static void PrintLabels()
		{
			Nodes.SceneState main = GameScene.Main.Current as Nodes.SceneState;
			foreach (GameObject screen in main == null || main.SceneObjects == null ? new GameObject[0] : main.SceneObjects)
			{
				foreach (UILabel label in screen.GetComponentsInChildren<UILabel>())
				{
					if (label.localizedText.Length > 0)
					{
						Console.WriteLine(label.name + ": " + label.localizedText);
					}
				}
			}
		}

		private static void Press(Vector3 position, float seconds)
		{
			Input.SetMousePosition(position);
			Input.SetMouseButton(0, true);
			EngineLoop.RunFor(seconds);
			Input.SetMouseButton(0, false);
			EngineLoop.RunFor(0.1f);
		}

		private static float Number(string[] words, int index, float fallback)
		{
			return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : fallback;
		}
	}
}
