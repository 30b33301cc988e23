/*
 * Follows a player without an account through the real screens: the big bang, the own system,
 * another player's system, saving, sharing, logging in and restarting. PlayAsGuest first registers
 * another player so the map has a system to offer. It then logs out so the splash starts as a
 * guest and taps through the cutscene into StateMainMySolarSystem. ExploreAnotherSystem and
 * LeaveForTheMap continue from that point. The Profile property always reads
 * InterstellarProfileManager.CurrentSaveGame, so it follows logins. Dispose logs out so no account
 * stays signed in.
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
	public class GuestTests : IDisposable
	{
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		private static InterstellarProfile Profile { get { return InterstellarProfileManager.CurrentSaveGame.Profile; } }

		/// <summary>
		/// The splash with no account, after another player who has a system; Play leads through the
		/// big bang into the guest's own system.
		/// </summary>
		private static void PlayAsGuest(string otherEmail = null)
		{
			GameScene.Build();
			// The other player's system is drawn the same in every run.
			UnityEngine.Random.seed = 1;
			InterstellarProfileManager.Logout(true);
			// otherEmail becomes that player's address, so a test can log back in as them later.
			Register(otherEmail);
			InterstellarProfileManager.Logout(true);
			EngineLoop.RunFor(0.5f);
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainBigBangCutscene);
			EngineLoop.RunFor(0.5f);
			Device.Apply(new[] { "tap", "640", "360" });
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
			EngineLoop.RunFor(1f);
		}

		/// <summary>
		/// From the own system to the map, then to the other player's system past the tutorial.
		/// </summary>
		private static BasicSolarSystemData ExploreAnotherSystem()
		{
			Click("MySolarSystemGalaxyMap");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			GalaxyMapSpawner spawner = GameObject.Find("Map").GetComponent<GalaxyMapSpawner>();
			Wait(() => spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().Any());
			EngineLoop.RunFor(1.5f);
			SystemGalaxyMapIcon icon = spawner.SpawnedIcons.OfType<SystemGalaxyMapIcon>().First();
			Tap(icon.Locator.position);
			// The first visit to another system opens the tutorial; skipping and confirming
			// returns to the map, and the second tap on the same icon enters the game.
			Wait(() => GameScene.Main.Current is StateTutorial);
			EngineLoop.RunFor(2f);
			Click("SkipTutorial");
			Click("PopupConfirmCancelConfirm");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			EngineLoop.RunFor(1.5f);
			Tap(icon.Locator.position);
			Wait(() => GameScene.Main.Current is StateMainGame);
			EngineLoop.RunFor(1f);
			// The icon's system, which callers compare by reference with the game's current
			// system.
			return icon.Data;
		}

		/// <summary>
		/// The pause menu's Quit leaves the flight for the map, which saves the game; the distance
		/// travelled so far.
		/// </summary>
		private static float LeaveForTheMap()
		{
			QuitToTheMap();
			// A positive distance keeps the later equality checks from passing on zero.
			Assert.True(Profile.GameData.DistanceTravelled > 0);
			return Profile.GameData.DistanceTravelled;
		}

		[Fact]
		public void AGuestPlaysThroughTheBigBangIntoAnOwnSystemAndExploresAnother()
		{
			PlayAsGuest();
			Assert.False(Profile.IsRegistered);
			Assert.Same(Profile.BasicSolarSystem, Hub.Game.GameManager.CurrentSolarSystem);
			Assert.Equal(GameManager.Mode.MySolarSystem, Hub.Game.GameManager.CurrentMode);

			BasicSolarSystemData other = ExploreAnotherSystem();
			Assert.Same(other, Hub.Game.GameManager.CurrentSolarSystem);
			Assert.Equal(GameManager.Mode.Normal, Hub.Game.GameManager.CurrentMode);
			Assert.NotNull(Hub.Ship.Instance.shipObject);
		}

		[Fact]
		public void AGuestSavingTheSystemIsAskedToRegisterAndTheAccountGetsTheSystem()
		{
			PlayAsGuest();
			// Captured before saving, so the copy on the service can be compared by JSON
			// afterwards.
			SolarSystemData system = Profile.SolarSystem;
			Click("Customize");
			Click("SaveSolarSystem");
			Wait(() => GameScene.Popup.Current is StatePopupConfirmCancel);
			// Saving as a guest stops on the register prompt while the main state stays on the own
			// system beneath it.
			Assert.Equal("Register to keep your progress and share your solar system.", Label("Description"));
			Assert.IsType<StateMainMySolarSystem>(GameScene.Main.Current);

			Click("PopupConfirmCancelConfirm");
			Assert.IsType<StateAccountLoginCreate>(GameScene.Account.Current);
			Click("CreateAccount");
			Click("ClickWrapAccept");
			// Every field but the email gets Password, so the password and its check match.
			foreach (string input in new[] { "NewAccountName", "NewAccountEmail", "NewAccountPassword", "NewAccountPasswordCheck" })
			{
				Device.Apply(new[] { "type", input, input == "NewAccountEmail" ? Guid.NewGuid().ToString("N") + "@example.com" : Password });
			}
			Click("NewAccountSubmit");
			Wait(() => GameObject.Find("PopupInfoClose") != null);
			Click("PopupInfoClose");

			SolarSystemData saved = null;
			// Loaded back by the profile's system id; equal JSON shows the system made as a guest
			// now belongs to the new account.
			WebService.WebServiceClient.LoadSystemData(Profile.SolarSystemId, (error, data) => saved = data);
			Wait(() => saved != null);
			Assert.Equal(system.ToJson(), saved.ToJson());
		}

		[Fact]
		public void AGuestSharingLogsInAndTheShareCompletes()
		{
			PlayAsGuest();
			Click("Screenshot");
			Wait(() => GameScene.Popup.Current is StatePopupShareSolarSystemPopup);
			Click("PopupShareShare");
			Assert.IsType<StateAccountLoginCreate>(GameScene.Account.Current);

			FacebookCombo.userId = Guid.NewGuid().ToString("N");
			FacebookCombo.userName = "Bea";
			// finally clears the user id so no later test logs in through it.
			try
			{
				Click("LoginFacebook");
				Wait(() => Profile.IsRegistered);
				Click("PopupShareClose");
				Wait(() => GameScene.Popup.Current is StatePopupInfo);
				Assert.Equal("Your solar system was shared.", Label("Description"));
			}
			finally
			{
				FacebookCombo.userId = null;
			}
		}

		[Fact]
		public void AGuestLoggingInChoosesTheDevicesProgressInTheConflictPopup()
		{
			// A service of its own, so the map offers the other player's system alone; its pickups
			// and the ship's start are drawn the same in every run.
			GameScene.Server = GameServer.Start(0);
			// Every later request goes to this test's own server.
			Configuration.WebServiceUrl = GameScene.Server.Url;
			string email = Guid.NewGuid().ToString("N") + "@example.com";
			PlayAsGuest(email);
			Hub.SolarSystem.Spawner.SolarSystemSpawned += (data, owner) => UnityEngine.Random.seed = 1;
			ExploreAnotherSystem();
			// The ship is launched and flies to a planet, whose pickups give experience.
			Launch();
			// Taps the first body that has pickups around it; the wait ends once experience rises
			// above zero.
			Tap(Hub.SolarSystem.Instance.bodies.First(body => Hub.Game.GameManager.PickupSpawner.GetPickupsAroundBody(body).Any()).transform.position);
			Wait(() => InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience > 0);
			int experience = InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience;
			float distance = LeaveForTheMap();

			// The next start offers the login on the splash; the login is logged once.
			Restart();
			EngineLoop.RunFor(0.5f);
			int logins = 0;
			// Counts only lines that start with the login tag; the handler is detached before the
			// count is checked.
			Application.LogCallback logged = (text, trace, type) => { if (text.StartsWith("[Flurry] Login Location=")) logins++; };
			Application.logMessageReceived += logged;
			Click("Login");
			Click("LoginEmail");
			Device.Apply(new[] { "type", "LoginEmailEmail", email });
			Device.Apply(new[] { "type", "LoginEmailPassword", Password });
			Click("LoginEmailSubmit");
			Wait(() => GameScene.Popup.Current is StatePopupConfirmCancel);
			// The guest earned experience after the account was made, so the device and account
			// differ; Cancel keeps the device's progress.
			Assert.Equal("The progress on this device differs from your account's. Confirm keeps your account's progress, Cancel keeps this device's.", Label("Description"));
			Click("PopupConfirmCancelCancel");
			// Sent to the background, the game saves again.
			Do("background");
			Application.logMessageReceived -= logged;
			Assert.Equal(1, logins);

			Assert.True(Profile.IsRegistered);
			Assert.Equal(experience, Profile.GameData.Resources.Experience);
			GameData saved = null;
			WebService.WebServiceClient.LoadGameData(Profile.Id, (error, data) => saved = data);
			Wait(() => saved != null);
			Assert.Equal(experience, saved.Resources.Experience);
			// Distance is a float, so it is compared to 3 decimal places.
			Assert.Equal(distance, saved.DistanceTravelled, 3);
		}

		[Fact]
		public void AGuestsLeaderboardShowsNoOwnRankRowAndNoFriendsButton()
		{
			PlayAsGuest();
			Click("MySolarSystemGalaxyMap");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			Click("GalaxyMapLeaderboard");
			UILeaderboard board = GameObject.Find("Leaderboard").GetComponent<UILeaderboard>();
			Wait(() => !board.Loading);

			// Click returns false when no control of that name exists, so a guest has neither the
			// rank row nor the friends button.
			Assert.Null(GameObject.Find("LeaderboardYourRank"));
			Assert.False(GameScene.Click("LeaderboardFriends"));
		}

		[Fact]
		public void AGuestsLaterStartContinuesTheDistanceSavedOnTheDevice()
		{
			PlayAsGuest();
			ExploreAnotherSystem();
			Launch();
			EngineLoop.RunFor(3f);
			float distance = LeaveForTheMap();
			// Read before the restart; the next start must add exactly one session and keep the
			// device's distance.
			int sessions = Profile.GameData.Stats.SessionCount;

			Restart();
			EngineLoop.RunFor(0.5f);
			PlayToTheOwnSystem();

			Assert.Equal(distance, Profile.GameData.DistanceTravelled, 3);
			Assert.Equal(sessions + 1, Profile.GameData.Stats.SessionCount);
		}
	}
}
