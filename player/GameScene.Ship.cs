// The first scene's ship screens: the ship menu with its viewer, the upgrade and stylize screens,
// the leaderboard, the rate-app screen, and the pause menu's patch gallery and settings pages.
using System;
using System.Collections;
using GUINodes;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public static partial class GameScene
	{
		static partial void ShipScreens(Transform canvas)
		{
			Instance("ShipMenuViewer", "ShipMenuViewer");
			// The ship menu is active when the scene loads, as its first enable expects, and through
			// the first frame, whose Start hides the viewer before the menu is first shown.
			GameObject shipMenu = UnderCanvas(canvas, Instance("Screens/ShipMenu", "ScreenMainShipMenu"));
			Main.GetComponentInChildren<StateMainShipMenu>(true).SceneObjects = new[] { shipMenu };
			Coroutines.Run(HideAfterAFrame(shipMenu));
			ShowScreen<StateMainShipUpgrade>(UnderCanvas(canvas, ShipUpgradeScreen()));
			ShowScreen<StateMainShipStylize>(UnderCanvas(canvas, ShipStylizeScreen()));
			ShowScreen<StateMainLeaderboard>(UnderCanvas(canvas, LeaderboardScreen()));
			ShowScreen<StateMainRateApp>(UnderCanvas(canvas, Instance("Screens/RateApp", "ScreenMainRateApp")));
			GameObject map = canvas.Find("ScreenMainGalaxyMap").gameObject;
			AddEventButton<MainLeaderboardConditionEvent>(map, "GalaxyMapLeaderboard", GUINodesMachineType.MAIN);
			map.transform.Find("GalaxyMapLeaderboard").gameObject.AddComponent<ShowOnLeaderboadsAvailable>();
			AddEventButton<StateMainRateAppEvent>(map, "GalaxyMapRateApp", GUINodesMachineType.MAIN);
		}

		private static IEnumerator HideAfterAFrame(GameObject screen)
		{
			yield return null;
			screen.SetActive(false);
		}

		private static GameObject Instance(string prefab, string name)
		{
			GameObject instance = (GameObject)Object.Instantiate(Resources.Load(prefab));
			instance.name = name;
			return instance;
		}

		/// <summary>
		/// A back button that also runs the screen's own back handler.
		/// </summary>
		private static UIButton BackButton(GameObject screen, string name)
		{
			AddEventButton<PreviousScreenEvent>(screen, name, GUINodesMachineType.MAIN);
			return screen.transform.Find(name).gameObject.AddComponent<UIButton>();
		}

		/// <summary>
		/// The research points, and a button per upgrade type that buys its next level while the
		/// points suffice.
		/// </summary>
		private static GameObject ShipUpgradeScreen()
		{
			GameObject screen = NewScreen<ScreenMainShipUpgrade>("ScreenMainShipUpgrade");
			Set(screen.GetComponent<ScreenMainShipUpgrade>(), "backButton", BackButton(screen, "ShipUpgradeBack"));
			Set(AddChild<UILabel>(screen, "ShipUpgradeResearchPoints").gameObject.AddComponent<ResourceLabel>(), "resource", ResourceType.ResearchPoints);
			foreach (ShipUpgradeType type in Enum.GetValues(typeof(ShipUpgradeType)))
			{
				string name = "ShipUpgrade" + type;
				ShipUpgradeButton button = AddChild<ShipUpgradeButton>(screen, name);
				Set(button, "upgradeType", type);
				Set(button, "canBeUpgradedElements", new[] { AddButton(button.gameObject, name + "Buy", button.PurchaseUpgrade).gameObject });
				Set(button, "cannotBeUpgradedElements", new[] { AddChild<UILabel>(button.gameObject, name + "NotEnough").gameObject });
				Set(button, "cappedUpgradeElements", new[] { AddChild<UILabel>(button.gameObject, name + "Capped").gameObject });
				Set(button, "resourceCountLabel", TextLabel(button.gameObject, name + "Cost", "shipupgrade_cost"));
				Set(button, "currentLevelLabel", TextLabel(button.gameObject, name + "Level", "shipupgrade_level"));
			}
			return screen;
		}

		private static GameObject ShipStylizeScreen()
		{
			GameObject screen = NewScreen<ScreenMainShipStylize>("ScreenMainShipStylize");
			Set(screen.GetComponent<ScreenMainShipStylize>(), "backButton", BackButton(screen, "ShipStylizeBack"));
			foreach (ShipStyleType style in Enum.GetValues(typeof(ShipStyleType)))
			{
				AddButton(screen, "ShipStylize" + style, () => Hub.Ship.Style.ApplyStyle(style));
			}
			return screen;
		}

		/// <summary>
		/// The distance leaderboard: a page of entries, the player's own rank, and its buttons.
		/// </summary>
		private static GameObject LeaderboardScreen()
		{
			GameObject screen = NewScreen<ScreenMainLeaderboard>("ScreenMainLeaderboard");
			UILeaderboard board = AddChild<UILeaderboard>(screen, "Leaderboard");
			Set(board, "leaderboardId", "distance");
			Set(board, "yourRankEntry", LeaderboardEntry(screen, "LeaderboardYourRank"));
			UILeaderboardEntry[] entries = new UILeaderboardEntry[5];
			for (int i = 0; i < entries.Length; i++)
			{
				entries[i] = LeaderboardEntry(screen, "LeaderboardEntry" + (i + 1));
			}
			Set(board, "leaderboardEntries", entries);
			AddButton(screen, "LeaderboardFriends", board.ShowFriendsLeaderboard);
			AddButton(screen, "LeaderboardGlobal", board.ShowGlobalLeaderboard);
			AddButton(screen, "LeaderboardAllTime", board.ShowAllTimeLeaderboard);
			AddButton(screen, "LeaderboardMonthly", board.ShowMonthlyLeaderboard);
			AddButton(screen, "LeaderboardWeekly", board.ShowWeeklyLeaderboard);
			AddButton(screen, "LeaderboardPrevious", board.PreviousPage);
			AddButton(screen, "LeaderboardNext", board.NextPage);
			AddEventButton<PreviousScreenEvent>(screen, "LeaderboardBack", GUINodesMachineType.MAIN);
			// The own rank row, the friends' and the global board's buttons and the page buttons show by the board's switches.
			HideBy(board, screen, "LeaderboardYourRank", "DisplayingPlayerScore", false);
			HideBy(board, screen, "LeaderboardFriends", "HasFriendLeaderboard", false);
			HideBy(board, screen, "LeaderboardFriends", "DisplayingFriendLeaderboard", true);
			HideBy(board, screen, "LeaderboardGlobal", "DisplayingFriendLeaderboard", false);
			HideBy(board, screen, "LeaderboardPrevious", "HasPreviousPage", false);
			HideBy(board, screen, "LeaderboardNext", "HasNextPage", false);
			return screen;
		}

		/// <summary>
		/// The screen's object of that name shows while the board's switch is on, or off with hideWhenTrue.
		/// </summary>
		private static void HideBy(UILeaderboard board, GameObject screen, string name, string switchName, bool hideWhenTrue)
		{
			SwitchableObjectHider hider = screen.transform.Find(name).gameObject.AddComponent<SwitchableObjectHider>();
			Set(hider, "lookup", board);
			Set(hider, "switchableName", switchName);
			Set(hider, "hideWhenTrue", hideWhenTrue);
		}

		private static UILeaderboardEntry LeaderboardEntry(GameObject screen, string name)
		{
			UIInterstellarLeaderboardEntry entry = AddChild<UIInterstellarLeaderboardEntry>(screen, name);
			foreach (string label in new[] { "Rank", "Name", "Score" })
			{
				Set(entry, label.ToLower() + "Label", AddChild<UILabel>(entry.gameObject, name + label));
			}
			Set(entry, "pictureTexture", AddChild<UITexture>(entry.gameObject, name + "Picture"));
			return entry;
		}

		private static GameObject PatchGalleryScreen()
		{
			return Instance("Screens/PatchGallery", "ScreenPausePatches");
		}

		/// <summary>
		/// The hand the controls are laid out for; the chosen one is marked.
		/// </summary>
		private static GameObject SettingsScreen()
		{
			GameObject screen = NewScreen("ScreenPauseSettings");
			Options.HandedOptions hand = Options.Manager.Get<Options.HandedOptions>();
			AddButton(screen, "SettingsRightHanded", () => hand.Value = Options.HandedOptions.Hand.RIGHT);
			AddButton(screen, "SettingsLeftHanded", () => hand.Value = Options.HandedOptions.Hand.LEFT);
			ControlsHandedness handedness = AddChild<ControlsHandedness>(screen, "Handedness");
			Set(handedness, "rightHanded", AddChild<Transform>(handedness.gameObject, "RightHandedChosen").gameObject);
			Set(handedness, "leftHanded", AddChild<Transform>(handedness.gameObject, "LeftHandedChosen").gameObject);
			return screen;
		}
	}
}
