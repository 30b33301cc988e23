// The host's part: builds the first scene, then runs the stand-in engine's frame loop, fed by
// device input read from standard input, one event a line.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		private const string Help = "commands: tap X Y | tap OBJECT | hold X Y SECONDS | key NAME [SECONDS] | click BUTTON | type INPUT TEXT | slide SLIDER VALUE | press GUITEXT | write GUILABEL TEXT | wait SECONDS | status | read OBJECT | background | quit";

		/// <summary>
		/// The request of the popup printed last.
		/// </summary>
		private static PopupRequest printedPopup;

		public static int Main(string[] args)
		{
			ParameterGetter.Parameters = args;
			// The Facebook account signed in on the device, if one is given.
			FacebookCombo.userId = ParameterGetter.GetParameter("facebook_user", null);
			FacebookCombo.userName = FacebookCombo.userId;
			// Its friends, named by their Facebook accounts; its session lasts across starts.
			FacebookCombo.userFriends = ParameterGetter.GetParameter("facebook_friends", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			FacebookCombo.sessionFile = "facebooksession.txt";
			GameScene.ServerStore = "gameserver.json";
			GameScene.Build();
			GameScene.PrintObjectives();
			EngineLoop.RunFor(1f);
			Console.WriteLine(Help);
			string screens = PrintScreens(null);
			int researchPoints = PrintResearchPoints(0);
			string menu = null;
			string objectives = string.Empty;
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
					researchPoints = PrintResearchPoints(researchPoints);
					menu = PrintMenu(menu);
					PrintWindows();
					objectives = GameScene.PrintObjectivesPanel(objectives);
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
		/// Prints the machines' active states when they changed, or a popup was shown, as the screen
		/// would show them.
		/// </summary>
		private static string PrintScreens(string before)
		{
			string now = string.Format("[MAIN {0}] [ACCOUNT {1}] [POPUP {2}] [PAUSE {3}]", Name(GameScene.Main), Name(GameScene.Account), Name(GameScene.Popup), Name(GameScene.Pause));
			GUINodes.PopupState popup = GameScene.Popup.Current as GUINodes.PopupState;
			PopupRequest shown = popup == null ? null : popup.Screen.Request;
			if (now != before || shown != printedPopup)
			{
				Console.WriteLine(now);
				printedPopup = shown;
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

		/// <summary>
		/// Prints the player's research points when they changed, as a purchase or a pickup would
		/// show them.
		/// </summary>
		private static int PrintResearchPoints(int before)
		{
			int now = InterstellarProfileManager.CurrentSaveGame == null ? 0 : InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints;
			if (now != before)
			{
				Console.WriteLine("research points: " + now);
			}
			return now;
		}

		/// <summary>
		/// Prints what the debug menu shows while it is open, when it changed.
		/// </summary>
		private static string PrintMenu(string before)
		{
			DebugMenu menu = UnityEngine.Object.FindObjectOfType<DebugMenu>();
			string now = menu != null && menu.showMenu ? "  " + string.Join("\n  ", GUI.Drawn) : null;
			if (now != null && now != before)
			{
				Console.WriteLine(now);
			}
			return now;
		}

		/// <summary>
		/// What the tutorial window and the patch notice showed when they were printed last.
		/// </summary>
		private static string tutorial = string.Empty;
		private static string patch = string.Empty;

		/// <summary>
		/// Prints the tutorial window and the patch notice when what they show changed.
		/// </summary>
		public static void PrintWindows()
		{
			tutorial = PrintWindow<TutorialNotifier>("TUTORIAL", "Text", tutorial);
			patch = PrintWindow<PatchNotifier>("PATCH", "Description", patch);
		}

		/// <summary>
		/// Prints the window of the notifier T (the tutorial window, the patch notice) when what it
		/// shows changed: its title, its text (the label of that name) and its buttons, or that it closed.
		/// </summary>
		private static string PrintWindow<T>(string name, string text, string before) where T : Component
		{
			T notifier = UnityEngine.Object.FindObjectOfType<T>();
			Transform window = notifier == null ? null : notifier.transform.Find("Window");
			string now = string.Empty;
			if (window != null && window.localScale != Vector3.zero)
			{
				now = "[" + name + "] " + window.Find("Title").GetComponent<UILabel>().localizedText + ": " + window.Find(text).GetComponent<UILabel>().localizedText;
				foreach (UIButton button in window.GetComponentsInChildren<UIButton>())
				{
					now += " [" + button.name + "]";
				}
			}
			if (now != before)
			{
				Console.WriteLine(now == string.Empty ? "[" + name + "] closed" : now);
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
					// Frame by frame, so that a window that comes and goes within the wait is printed.
					for (int frames = Mathf.RoundToInt(Number(words, 1, 1f) / EngineLoop.FrameTime); frames > 0; frames--)
					{
						EngineLoop.Step();
						Program.PrintWindows();
					}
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
				case "press":
					// A button or toggle of the immediate-mode GUI (the debug menu) by its text.
					GUI.Press(string.Join(" ", words, 1, words.Length - 1));
					EngineLoop.RunFor(0.1f);
					return GUI.Taken;
				case "write":
					// Text typed into the GUI's field after that label.
					GUI.Type(words[1], string.Join(" ", words, 2, words.Length - 2));
					EngineLoop.RunFor(0.1f);
					return GUI.Taken;
				case "status":
					PrintShip();
					GameScene.PrintLevel();
					return true;
				case "slide":
					// The slider's thumb moved to that value, from 0 to 1.
					GameObject slider = GameObject.Find(words[1]);
					if (slider == null)
					{
						return false;
					}
					slider.GetComponent<UISlider>().value = Number(words, 2, 0f);
					EngineLoop.RunFor(0.1f);
					return true;
				case "read":
					// The texts shown under the named object, each by its label's path below it.
					GameObject read = GameObject.Find(words[1]);
					if (read == null)
					{
						return false;
					}
					foreach (UILabel label in read.GetComponentsInChildren<UILabel>())
					{
						string path = label.name;
						for (Transform child = label.transform; child != read.transform && child.parent != read.transform; child = child.parent)
						{
							path = child.parent.name + "/" + path;
						}
						Console.WriteLine("  " + path + ": " + label.localizedText);
					}
					return true;
				case "background":
					// The device sends the app to the background and brings it back.
					EngineLoop.Pause(true);
					EngineLoop.Pause(false);
					EngineLoop.RunFor(0.1f);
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
			// The ship menu's viewer, while it shows the ship.
			GameObject viewer = GameObject.Find("ViewGraphics");
			if (viewer != null)
			{
				Console.WriteLine("ship menu viewer: " + Looks(viewer.GetComponent<Renderer>()));
			}
			ShipHandle ship = Hub.Ship.Spawner == null ? null : Hub.Ship.Instance;
			if (ship == null || ship.shipObject == null || !ship.shipObject.activeInHierarchy)
			{
				Console.WriteLine("no ship");
				return;
			}
			Vector3 screen = Camera.main.WorldToScreenPoint(ship.shipObject.transform.position);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ship at {0} (screen {1:0} {2:0}), velocity {3}, power {4:0.#}/{5:0.#}, health {6:0%}, {7}",
				ship.shipPhysics.position, screen.x, screen.y, ship.shipPhysics.velocity, ship.shipPower.Power, ship.shipPower.PowerCapacity, ship.shipHealth.Progress,
				Looks(ship.shipObject.GetComponentInChildren<Renderer>())));
			// The mission time and the distance, as the flight HUD shows them.
			GameObject hud = GameObject.Find("ScreenMainGame");
			if (hud != null)
			{
				Console.WriteLine(string.Join(", ", Array.ConvertAll(new[] { "MissionTimer/LocalTime", "MissionTimer/EarthTime", "TotalDistance" },
					path => hud.transform.Find(path).GetComponent<UILabel>().localizedText)));
				// The touch controls' layout, for the hand chosen in the settings.
				Console.WriteLine("touch controls: " + (hud.transform.Find("Controls/RightHanded").gameObject.activeSelf ? "RightHanded" : "LeftHanded"));
			}
			// The system's exit, where the screen shows it.
			SystemExit exit = Hub.SolarSystem.ExitSpawner.SystemExitInstance;
			if (exit != null)
			{
				screen = Camera.main.WorldToScreenPoint(exit.transform.position);
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "exit at {0} (screen {1:0} {2:0})", exit.position, screen.x, screen.y));
			}
			// The bodies the objectives mark, where the screen shows their reticles.
			foreach (ObjectiveBase objective in Hub.Ship.Objectives.ActiveObjectives)
			{
				foreach (SystemBody body in objective.Dependencies)
				{
					screen = Camera.main.WorldToScreenPoint(body.transform.position);
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "marked {0} at {1} (screen {2:0} {3:0})", body.name, body.position, screen.x, screen.y));
				}
			}
		}

		/// <summary>
		/// The ship's style and the upgrade parts shown on it.
		/// </summary>
		private static string Looks(Renderer graphics)
		{
			string looks = "style " + graphics.material.name;
			foreach (Transform part in graphics.transform)
			{
				if (part.gameObject.activeSelf)
				{
					looks += ", " + part.name;
				}
			}
			return looks;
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
