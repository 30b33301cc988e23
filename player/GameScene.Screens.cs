// The first scene's main screens: the galaxy map, the big bang cutscene, the player's own system
// and its customizer, each under the UI canvas and given to its MAIN state.
using GUINodes;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void MainScreens()
		{
			Transform canvas = Hierarchy.GetComponentWithTag<UICanvas>().transform;
			GameObject grid = new GameObject("GravityGridVisualizer");
			grid.tag = "GravityGridVisualizer";
			grid.SetActive(false);
			Set(grid.AddComponent<GravityGridVisualizer>(), "material", new Material(new Shader()));
			grid.SetActive(true);

			ShowScreen<StateMainGalaxyMap>(UnderCanvas(canvas, GalaxyMapScreen()));
			ShowScreen<StateMainBigBangCutscene>(UnderCanvas(canvas, BigBangScreen()));
			ShowScreen<StateMainMySolarSystem>(UnderCanvas(canvas, MySolarSystemScreen()));
			ShowScreen<StateMainCustomizeSolarSystem>(UnderCanvas(canvas, CustomizeScreen()));
			ShipScreens(canvas);
			JourneyScreens(canvas);
			GameScreen(canvas);
		}

		// The ship menu, upgrade and stylize screens, the leaderboard, the rate-app screen and the
		// pause menu's patch gallery and settings pages.
		static partial void ShipScreens(Transform canvas);

		// The journey overview and result screens and the black hole minigame.
		static partial void JourneyScreens(Transform canvas);

		// The flight HUD on the game screen.
		static partial void GameScreen(Transform canvas);

		private static GameObject UnderCanvas(Transform canvas, GameObject screen)
		{
			screen.transform.SetParent(canvas);
			return screen;
		}

		/// <summary>
		/// The map's icons at its locators, its camera, and the buttons to the screens it leads to.
		/// </summary>
		private static GameObject GalaxyMapScreen()
		{
			GameObject screen = (GameObject)Object.Instantiate(Resources.Load("Screens/GalaxyMap"));
			screen.name = "ScreenMainGalaxyMap";
			ScreenMainGalaxyMap map = screen.GetComponent<ScreenMainGalaxyMap>();
			AddButton(screen, "GalaxyMapHome", map.GoHome);
			AddButton(screen, "GalaxyMapCustomize", map.Customize);
			AddButton(screen, "GalaxyMapShip", map.ViewShip);
			AddButton(screen, "GalaxyMapRandomJourney", map.StartRandomJourney);
			AddButton(screen, "GalaxyMapPatches", map.ViewPatches);
			AddEventButton<MainMySolarSystemConditionEvent>(screen, "GalaxyMapMySolarSystem", GUINodesMachineType.MAIN);
			AddEventButton<PreviousScreenEvent>(screen, "GalaxyMapBack", GUINodesMachineType.MAIN);
			return screen;
		}

		/// <summary>
		/// The player's system seen from above behind a start sign; a tap plays the cutscene.
		/// </summary>
		private static GameObject BigBangScreen()
		{
			GameObject screen = NewScreen<ScreenMainBigBangCutscene>("ScreenMainBigBangCutscene");
			ScreenMainBigBangCutscene bigBang = screen.GetComponent<ScreenMainBigBangCutscene>();
			GameObject cutscene = (GameObject)Object.Instantiate(Resources.Load("Cameras/Cutscene"));
			cutscene.transform.SetParent(screen.transform);
			Set(bigBang, "cutscene", cutscene.GetComponent<GenericCutscene>());
			TransformCameraBehaviour overview = AddChild<TransformCameraBehaviour>(screen, "Overview");
			overview.transform.position = new Vector3(0f, 750f, 0f);
			overview.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			Set(bigBang, "cameraBehaviour", overview);
			Set(bigBang, "hintObject", AddChild<UILabel>(screen, "BigBangHint").gameObject);
			Set(bigBang, "startBigBangButton", AddChild<Transform>(screen, "StartBigBang").gameObject);
			return screen;
		}

		private static GameObject MySolarSystemScreen()
		{
			GameObject screen = NewScreen<ScreenMainMySolarSystem>("ScreenMainMySolarSystem");
			ScreenMainMySolarSystem mySystem = screen.GetComponent<ScreenMainMySolarSystem>();
			Set(mySystem, "customizeButton", AddChild<UIButton>(screen, "Customize"));
			Set(mySystem, "accelerationAnchor", AddChild<UIAnchor>(screen, "AccelerationAnchor"));
			Set(mySystem, "deccelerationAnchor", AddChild<UIAnchor>(screen, "DeccelerationAnchor"));
			AddEventButton<MainShipMenuConditionEvent>(screen, "MySolarSystemShip", GUINodesMachineType.MAIN);
			AddEventButton<MainGalaxyMapConditionEvent>(screen, "MySolarSystemGalaxyMap", GUINodesMachineType.MAIN);
			GameObject screenshot = AddChild<UIButton>(screen, "Screenshot").gameObject;
			Set(screenshot.AddComponent<ScreenshotButton>(), "sharePlatform", UserData.SocialPlatformId.facebook);
			return screen;
		}

		/// <summary>
		/// The save buttons back to the own system or the galaxy map, and the body panel that opens
		/// on a selected body with its Apply and Cancel.
		/// </summary>
		private static GameObject CustomizeScreen()
		{
			GameObject screen = NewScreen<ScreenMainCustomizeSolarSystem>("ScreenMainCustomizeSolarSystem");
			GameObject save = AddChild<SaveSolarsystemButton>(screen, "SaveSolarSystem").gameObject;
			Set(save.GetComponent<SaveSolarsystemButton>(), "askForRegistrationIfUnregistered", true);
			Set(save.GetComponent<SaveSolarsystemButton>(), "gotoOnExit", 1);
			SaveSolarsystemButton toMap = AddChild<SaveSolarsystemButton>(screen, "SaveToGalaxyMap");
			Set(toMap, "askForRegistrationIfUnregistered", true);
			CBS.CBSRoot panel = AddChild<CBS.CBSRoot>(screen, "BodyPanel");
			foreach (string sequence in new[] { "sequenceOnOpen", "sequenceOnClose" })
			{
				CoroutineSequenceElement element = panel.gameObject.AddComponent<CoroutineSequenceElement>();
				Set(element, "players", new UIAnimationPlayer[0]);
				Set(panel, sequence, element);
			}
			Set(panel, "hideWhenSunObjects", new GameObject[0]);
			AddButton(panel.gameObject, "BodyApply", panel.ApplyChanges);
			AddButton(panel.gameObject, "BodyCancel", panel.CancelChanges);
			return screen;
		}
	}
}
