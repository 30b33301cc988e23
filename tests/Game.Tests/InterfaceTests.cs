/*
 * Checks the screen state machines just after start-up: the main, pause, account and popup
 * machines in GameScene. It covers the splash, first-play routing, the pause menu, popup priority
 * and the loading overlay. Start builds a fresh scene, marks the given tutorials done on the
 * current save and runs half a second so the initializers finish. Events sent to GameScene.Main
 * take effect in later frames. Each send is therefore followed by a short RunFor before the state
 * is read.
 */
using GUINodes;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class InterfaceTests
	{
		private static void Start(params string[] tutorialsCompleted)
		{
			GameScene.Build();
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = tutorialsCompleted;
			EngineLoop.RunFor(0.5f);
		}

		[Fact]
		public void StartUpFinishesTheInitializersAndShowsTheSplash()
		{
			Start();
			Assert.IsType<StateMainSplash>(GameScene.Main.Current);
			Assert.True(GameObject.Find("ScreenMainSplash").activeSelf);
			Assert.Null(GameObject.Find("ScreenLoading"));
			Assert.IsType<StatePauseWait>(GameScene.Pause.Current);
			Assert.IsType<StateAccountWait>(GameScene.Account.Current);
		}

		[Fact]
		public void FirstPlayRoutesNewAndReturningUsers()
		{
			Start();
			// With no tutorial done the next screen is the big bang; with Designer done it is the
			// galaxy map.
			GameScene.Main.SendEvent(new NextScreenEvent());
			EngineLoop.RunFor(0.2f);
			Assert.IsType<StateMainBigBangCutscene>(GameScene.Main.Current);

			Start("Designer");
			GameScene.Main.SendEvent(new NextScreenEvent());
			EngineLoop.RunFor(0.2f);
			Assert.IsType<StateMainGalaxyMap>(GameScene.Main.Current);
		}

		[Fact]
		public void PauseMenuStopsTimeAndOpensItsPages()
		{
			Start();
			Assert.True(GameScene.Click("PauseButton"));
			Assert.IsType<StatePauseMain>(GameScene.Pause.Current);
			Assert.Equal(0f, Time.timeScale);

			foreach (string page in new[] { "About", "HowToPlay", "Patches", "Settings" })
			{
				Assert.True(GameScene.Click(page));
				Assert.True(GameObject.Find("ScreenPause" + page).activeSelf);
				if (page == "About")
				{
					// The version reads as three dot-separated numbers, e.g. 1.2.3.
					Assert.Matches(@"^\d+\.\d+\.\d+$", Play.Label("VersionLabel"));
				}
				if (page == "HowToPlay")
				{
					Assert.NotNull(GameObject.Find("HowToPlay" + Hub.Navigation.GameMode));
					// Only the how-to page of the current navigation mode exists; the blackhole
					// page does not.
					Assert.Null(GameObject.Find("HowToPlay" + NavigationHub.Mode.BLACKHOLE));
				}
				Assert.True(GameScene.Click("ScreenPause" + page + "Back"));
				Assert.IsType<StatePauseMain>(GameScene.Pause.Current);
			}

			Assert.True(GameScene.Click("Resume"));
			Assert.IsType<StatePauseWait>(GameScene.Pause.Current);
			Assert.Equal(1f, Time.timeScale);

			GameScene.Click("PauseButton");
			// Quit also returns the pause machine to waiting with time at full scale.
			Assert.True(GameScene.Click("Quit"));
			Assert.IsType<StatePauseWait>(GameScene.Pause.Current);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void PopupsShowOneAtATimeHighestPriorityFirst()
		{
			Start();
			string closed = "";
			ScreenInterstellar.ShowInfoPopup(null, new UnlocalizedStringItem("low"), () => closed += "low ", 0);
			// Priority 5 beats 0, so the retry popup shows first though queued second; closing it
			// reveals the info popup, and the callbacks run high then low.
			ScreenInterstellar.ShowRetryCancelPopup(null, new UnlocalizedStringItem("high"), null, () => closed += "high ", 5);
			EngineLoop.RunFor(0.1f);
			Assert.IsType<StatePopupConfirmCancel>(GameScene.Popup.Current);
			Assert.Null(GameObject.Find("PopupInfo"));

			Assert.True(GameScene.Click("PopupConfirmCancelCancel"));
			Assert.IsType<StatePopupInfo>(GameScene.Popup.Current);
			Assert.Equal("low", GameObject.Find("PopupInfo").transform.Find("Description").GetComponent<UILabel>().localizedText);

			Assert.True(GameScene.Click("PopupInfoClose"));
			Assert.Equal("high low ", closed);
			Assert.False(PopupState.PopupActive);
		}

		[Fact]
		public void LoadingOverlayFollowsShowAndHide()
		{
			Start();
			ScreenInterstellar.ShowOverlay();
			EngineLoop.RunFor(0.1f);
			Assert.True(GameObject.Find("ScreenMainOverlay").activeSelf);
			ScreenInterstellar.HideOverlay();
			EngineLoop.RunFor(0.1f);
			Assert.Null(GameObject.Find("ScreenMainOverlay"));
		}

		[Fact]
		public void ALinkWhoseConditionIsFalseIsNotFollowed()
		{
			Start();
			GameScene.Main.SendEvent(new PreviousScreenEvent());
			// From the splash, Previous and then a first-play condition that is false must leave
			// the state unchanged.
			GameScene.Main.SendEvent(new MainFirstPlayConditionEvent());
			EngineLoop.RunFor(0.1f);
			Assert.IsType<StateMainSplash>(GameScene.Main.Current);
		}
	}
}
