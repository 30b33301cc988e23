/*
 * Drives whole screen flows through the built scene with clicks, taps and typed input, then checks
 * the main and popup states, the game manager's current system and mode, and what was saved.
 * StartRegistered builds a scene, registers one player and logs out so another player's saved
 * system exists, then registers the player under test and marks the given tutorials done. Dispose
 * logs out after each test.
 */
using System;
using System.Linq;
using GUINodes;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class ScreensTests : IDisposable
	{
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		/// <summary>
		/// Read at each use, so it follows whichever player is signed in at that moment.
		/// </summary>
		private static InterstellarProfile Profile { get { return InterstellarProfileManager.CurrentSaveGame.Profile; } }

		/// <summary>
		/// A fresh scene with a newly registered player on the splash, after another player who
		/// saved a system.
		/// </summary>
		private static void StartRegistered(params string[] tutorialsCompleted)
		{
			GameScene.Build();
			// Logs out before the first registration so it starts signed out whatever the new
			// scene restored.
			InterstellarProfileManager.Logout(true);
			Register();
			InterstellarProfileManager.Logout(true);
			Register();
			// Set after the second Register, on the save game that registration leaves current;
			// the half second then lets the splash settle.
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = tutorialsCompleted;
			EngineLoop.RunFor(0.5f);
		}

		[Fact]
		public void TappingASystemOnTheGalaxyMapExploresIt()
		{
			StartRegistered("Designer", "Gameplay");
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Wait(() => spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().Any());
			// The extra 1.5 seconds let the map settle before tapping the first icon's locator
			// position.
			EngineLoop.RunFor(1.5f);

			SystemGalaxyMapIcon icon = spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().First();
			Tap(icon.Locator.position);
			Wait(() => GameScene.Main.Current is StateMainGame);

			Assert.Equal(icon.Data.Id, Hub.Game.GameManager.CurrentSolarSystem.Id);
			Assert.Equal(GameManager.Mode.Normal, Hub.Game.GameManager.CurrentMode);
			Assert.NotNull(Hub.SolarSystem.Instance);
		}

		[Fact]
		public void TheLoadingOverlayGoesWithTheGalaxyMapLeftWhileItLoads()
		{
			StartRegistered("Designer", "Gameplay");
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			EngineLoop.RunFor(1f);

			// The player logs out: the map loads again under the overlay, and is left at once.
			InterstellarProfileManager.Logout(true);
			// The leaderboard is chosen while the map reloads; the main state must switch at once
			// and the overlay must be gone a second later.
			Click("GalaxyMapLeaderboard");
			Assert.IsType<StateMainLeaderboard>(GameScene.Main.Current);
			EngineLoop.RunFor(1f);
			Assert.Null(GameObject.Find("ScreenMainOverlay"));
		}

		[Fact]
		public void RatingTheAppLeavesItsScreenOnceThePopupIsAnswered()
		{
			StartRegistered("Designer", "Gameplay");
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			Click("GalaxyMapRateApp");
			Click("RateAppYes");
			Wait(() => GameScene.Popup.Current is StatePopupConfirmCancel);
			// The rating popup shows while the main state is still the rate screen; cancelling it
			// returns to the map and stores 1 under the rated key.
			Assert.IsType<StateMainRateApp>(GameScene.Main.Current);

			Click("PopupConfirmCancelCancel");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			Assert.Equal(1, PlayerPrefs.GetInt(ScreenMainRateApp.PLAYERPREFS_RATED_KEY));
		}

		[Fact]
		public void ANewPlayerSeesTheBigBangThenTheirOwnSystem()
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			EngineLoop.RunFor(0.5f);
			Click("Login");
			Click("CreateAccount");
			Click("ClickWrapAccept");
			foreach (string input in new[] { "NewAccountName", "NewAccountEmail", "NewAccountPassword", "NewAccountPasswordCheck" })
			{
				// The email gets a fresh GUID so each run registers a new account; the other three
				// fields, both password fields included, get the shared Password.
				Device.Apply(new[] { "type", input, input == "NewAccountEmail" ? Guid.NewGuid().ToString("N") + "@example.com" : Password });
			}
			Click("NewAccountSubmit");
			Wait(() => GameObject.Find("PopupInfoClose") != null);
			Click("PopupInfoClose");
			Wait(() => GameScene.Main.Current is StateMainBigBangCutscene);
			EngineLoop.RunFor(0.5f);
			Assert.NotNull(GameObject.Find("StartBigBang"));

			// A tap at 640, 360 ends the cutscene and should lead to the player's own system.
			Device.Apply(new[] { "tap", "640", "360" });
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);

			Assert.Equal(Profile.SolarSystemId, Hub.Game.GameManager.CurrentSolarSystem.Id);
			Assert.Equal(GameManager.Mode.MySolarSystem, Hub.Game.GameManager.CurrentMode);
			Assert.True(Hub.SolarSystem.Instance.solarSystemObject.activeInHierarchy);

			// Back from the map is back to the system still running.
			Click("MySolarSystemGalaxyMap");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			Click("GalaxyMapBack");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
		}

		[Fact]
		public void AScreenshotOfTheOwnSystemIsSavedToTheGallery()
		{
			StartRegistered("Designer");
			PlayToTheOwnSystem();
			// Counts gallery files before saving; a gallery folder that does not exist yet counts
			// as zero.
			int saved = System.IO.Directory.Exists(Gallery) ? System.IO.Directory.GetFiles(Gallery).Length : 0;

			Click("Screenshot");
			Wait(() => GameScene.Popup.Current is StatePopupShareSolarSystemPopup);
			Click("PopupShareSave");
			Assert.Equal(saved + 1, System.IO.Directory.GetFiles(Gallery).Length);

			// The saved notice shows over the share popup at once.
			Wait(() => GameScene.Popup.Current is StatePopupInfo);
			// Compared in lower case, so only the words of the notice matter, not their capitals.
			Assert.Equal("the image was saved to your gallery.", GameObject.Find("PopupInfo").transform.Find("Description").GetComponent<UILabel>().localizedText.ToLower());
		}

		private static string Gallery { get { return Application.persistentDataPath + "/Gallery"; } }

		[Fact]
		public void AGameStartedFromASharedLinkExploresThatSystem()
		{
			StartRegistered("Designer", "Gameplay");
			BasicSolarSystemData shared = Profile.BasicSolarSystem;
			// Passes the part of the link after the first '?' as the launch parameter; a link with
			// no '?' gives IndexOf -1, so Substring(0) passes the whole link.
			ParameterGetter.Parameters = new[] { shared.Link.Substring(shared.Link.IndexOf('?') + 1) };
			try
			{
				GameScene.Build();
				Wait(() => GameScene.Main.Current is StateMainGame);
				Assert.Equal(shared.Id, Hub.Game.GameManager.CurrentSolarSystem.Id);
			}
			finally
			{
				// Cleared in finally so later scene builds do not start into the shared system.
				ParameterGetter.Parameters = new string[0];
			}
		}

		[Fact]
		public void ACustomizedSystemIsSavedOnTheWayBack()
		{
			StartRegistered("Designer");
			PlayToTheOwnSystem();

			Click("Customize");
			Assert.IsType<StateMainCustomizeSolarSystem>(GameScene.Main.Current);
			Device.Apply(new[] { "tap", "lvl1_sun" });
			// The hue slider is set to 0.25 and applied before saving.
			Device.Apply(new[] { "slide", "Color_Hue", "0.25" });
			Click("BodyApply");
			Click("SaveSolarSystem");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);

			SolarSystemData saved = null;
			// The system is loaded back from the web service, not from the local save, so the
			// check proves the customization reached the server under "_Hue".
			WebService.WebServiceClient.LoadSystemData(Profile.SolarSystemId, (error, system) => saved = system);
			Wait(() => saved != null);
			Assert.Equal(0.25f, saved.CenterBody.DesignValues["_Hue"]);
		}
	}
}
