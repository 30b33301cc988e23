/*
 * Every log message raised during a test is collected through Application.logMessageReceived,
 * subscribed in the constructor and removed in Dispose, so tests can assert on lines the game
 * logs. Fly and SignInWithAFriend build the scene and sign players in, leaving other players'
 * scores and systems on the shared server for later checks. Dispose also logs out and resets the
 * static social user, friend list and session file so no sign-in carries into the next test. Some
 * tests clear private static fields by reflection so the game starts as a fresh process would.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GUINodes;
using Player;
using Sticky.GameServices;
using UnityEngine;
using UserData;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>
	/// The game's outside services: the leaderboard, Facebook friends and sessions, push, crash
	/// reporting, the app sent to the background, and popups over popups.
	/// </summary>
	public class ServicesTests : IDisposable
	{
		/// <summary>
		/// One list per test, since xUnit creates a new instance of the class for each test.
		/// </summary>
		private readonly List<string> logs = new List<string>();

		public ServicesTests()
		{
			Application.logMessageReceived += Logged;
		}

		/// <summary>
		/// Keeps only the message text; the stack trace and log type are dropped.
		/// </summary>
		private void Logged(string text, string stackTrace, LogType type)
		{
			logs.Add(text);
		}

		public void Dispose()
		{
			// Unsubscribes first so this instance's list stops growing once its test ends.
			Application.logMessageReceived -= Logged;
			InterstellarProfileManager.Logout(true);
			// These statics are shared by all tests, so each test's social sign-in setup is undone
			// here.
			FacebookCombo.userId = null;
			FacebookCombo.userFriends = new string[0];
			FacebookCombo.sessionFile = null;
		}

		private static InterstellarProfile Profile { get { return InterstellarProfileManager.CurrentSaveGame.Profile; } }

		private static GalaxyMapSpawner Map { get { return GameObject.Find("Map").GetComponent<GalaxyMapSpawner>(); } }

		/// <summary>
		/// A new player, after another, explores a system from the galaxy map, flies for the seconds
		/// and leaves for the map.
		/// </summary>
		private static InterstellarProfile Fly(string name, float seconds)
		{
			GameScene.Build();
			// The first registration makes another player so the map has a system to explore; the
			// named player is registered after logging that one out.
			Register();
			InterstellarProfileManager.Logout(true);
			Register(name: name);
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
			Click("Play");
			// Waits for both the map state and at least one spawned system icon, since the map can
			// be shown before its icons exist.
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap && Map.SpawnedIcons.OfType<SystemGalaxyMapIcon>().Any());
			EngineLoop.RunFor(1.5f);
			Tap(Map.SpawnedIcons.OfType<SystemGalaxyMapIcon>().First().Locator.position);
			Wait(() => GameScene.Main.Current is StateMainGame);
			EngineLoop.RunFor(1f);
			Launch();
			EngineLoop.RunFor(seconds);
			// Quitting to the map ends the flight, so the returned profile's distance flown covers
			// the given seconds.
			QuitToTheMap();
			EngineLoop.RunFor(0.5f);
			return Profile;
		}

		[Fact]
		public void TheDistanceFlownIsPostedAndTheBoardShowsTheFartherPlayerHigher()
		{
			// As in a new process, the rows' default picture is loaded anew.
			typeof(SocialUser).GetField("_defaultIcon", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			InterstellarProfile near = Fly("Vega", 0.5f);
			// The second player flies 3 seconds against 0.5, so that player's distance is the
			// larger one.
			InterstellarProfile far = Fly("Rigel", 3f);

			Click("GalaxyMapLeaderboard");
			UILeaderboard shown = GameObject.Find("Leaderboard").GetComponent<UILeaderboard>();
			// Waits for the shown board to finish loading before querying the distance board on
			// its own.
			Wait(() => !shown.Loading);
			Leaderboard board = new Leaderboard("distance", 1000, far.Id);
			Wait(() => board.status == Leaderboard.Status.Ready);
			LeaderboardEntry nearEntry = board.currentPage.First(entry => entry.Id == near.Id);
			LeaderboardEntry farEntry = board.currentPage.First(entry => entry.Id == far.Id);
			// The posted score is the integer part of the distance flown.
			Assert.Equal((int)near.GameData.DistanceTravelled, nearEntry.Score);
			Assert.True(farEntry.Score > nearEntry.Score);
			Assert.True(farEntry.Rank < nearEntry.Rank);

			// The expected score uses kilometres under metric units and miles otherwise, floored
			// like the shown label.
			Localization.MeasurementHelper.UnitType unit = InterstellarUnits.CurrentUnitSystem == Localization.MeasurementHelper.SystemType.Metric
				? Localization.MeasurementHelper.UnitType.Kilometers : Localization.MeasurementHelper.UnitType.Miles;
			// The player's row: on the first page when the rank is there, else the own rank row below it.
			string row = farEntry.Rank <= 5 ? "LeaderboardEntry" + farEntry.Rank : "LeaderboardYourRank";
			// The own-rank row exists exactly when the rank is worse than 5.
			Assert.Equal(farEntry.Rank > 5, GameObject.Find("LeaderboardYourRank") != null);
			Assert.Equal(new[] { farEntry.Rank.ToString(), "Rigel", Mathf.FloorToInt(InterstellarUnits.DistanceFromGameUnits((int)far.GameData.DistanceTravelled, unit)).ToString() },
				new[] { Label(row + "Rank"), Label(row + "Name"), Label(row + "Score") });
			// The default picture was cleared at the start, so it must have been loaded anew
			// without this log line.
			Assert.DoesNotContain(logs, line => line.Contains("No default picture"));
		}

		/// <summary>
		/// Signs in with the Facebook user through the game, as a platform does.
		/// </summary>
		private static InterstellarProfile LoginFacebook(string name)
		{
			// A fresh user id makes each call sign in a new social user; the callback sets the
			// result that Wait polls for.
			FacebookCombo.userId = Guid.NewGuid().ToString("N");
			FacebookCombo.userName = name;
			LoginResult result = null;
			InterstellarProfileManager.LoginSocial(SocialPlatformId.facebook, (error, login) => result = login);
			Wait(() => result != null);
			return Profile;
		}

		/// <summary>
		/// A stranger and a Facebook friend play and saved their systems; then the player signs in
		/// with Facebook on the login screen and reaches the galaxy map.
		/// </summary>
		private static InterstellarProfile SignInWithAFriend()
		{
			GameScene.Build();
			Register(name: "Stranger");
			InterstellarProfileManager.Logout(true);
			InterstellarProfile friend = LoginFacebook("Friend");
			InterstellarProfileManager.Logout(true);
			// The friend list holds the friend's social id; a fresh id then makes "Me" a different
			// user from the friend.
			FacebookCombo.userFriends = new[] { friend.User.socialId };
			FacebookCombo.userId = Guid.NewGuid().ToString("N");
			FacebookCombo.userName = "Me";
			// Set on the signed-out save game before signing in through the login screen, so the
			// tutorials are already done when the map opens.
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
			Click("Login");
			Click("LoginFacebook");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			return friend;
		}

		[Fact]
		public void AFacebookFriendsSystemShowsOnTheGalaxyMap()
		{
			InterstellarProfile friend = SignInWithAFriend();

			Assert.Equal(new[] { friend.Id }, Profile.ConnectionIds);
			Wait(() => Map.SpawnedIcons.OfType<FriendGalaxyMapIcon>().Any());
			FriendGalaxyMapIcon icon = Map.SpawnedIcons.OfType<FriendGalaxyMapIcon>().Single();
			Assert.Equal(friend.SolarSystemId, icon.Data.Id);
			Assert.Equal("Friend", icon.Owner.User.name);
		}

		private static string[] BoardNames()
		{
			// Names of the first five rows that exist, sorted, so comparisons ignore rank order
			// and missing rows.
			return Enumerable.Range(1, 5).Select(i => GameObject.Find("LeaderboardEntry" + i + "Name")).Where(name => name != null)
				.Select(name => name.GetComponent<UILabel>().localizedText).OrderBy(name => name).ToArray();
		}

		[Fact]
		public void TheFriendsBoardShowsOnlyTheFriends()
		{
			SignInWithAFriend();
			Click("GalaxyMapLeaderboard");
			// The global board holds others than the friends (the stranger, or players of other tests ranked higher).
			Wait(() => BoardNames().Except(new[] { "Friend", "Me" }).Any());

			Click("LeaderboardFriends");
			// The friends board must hold exactly the friend and the player.
			Wait(() => BoardNames().SequenceEqual(new[] { "Friend", "Me" }));
		}

		[Fact]
		public void ATimeRangeChosenOnTheFriendsBoardHoldsOnTheGlobalBoard()
		{
			// A service of its own that holds a score of ten days ago.
			string store = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			File.WriteAllText(store, "{\"Users\": [{\"Id\": \"1\", \"Name\": \"Old\", \"Platform\": \"email\"}], \"Scores\": [{\"UserId\": \"1\", "
				+ "\"Board\": \"distance\", \"Value\": 5000, \"Time\": " + DateTimeOffset.Now.AddDays(-10).ToUnixTimeSeconds() + "}]}");
			// A new server runs on this store and the service URL points at it before any sign-in,
			// so every call in this test goes to it.
			GameScene.Server = GameServer.Start(0, store);
			Configuration.WebServiceUrl = GameScene.Server.Url;
			SignInWithAFriend();
			Click("GalaxyMapLeaderboard");
			Wait(() => BoardNames().Contains("Old"));
			Click("LeaderboardFriends");
			Wait(() => BoardNames().SequenceEqual(new[] { "Friend", "Me" }));

			// Weekly is chosen on the friends board, then Global; the ten-day-old score of "Old"
			// must stay out, leaving only the three recent players.
			Click("LeaderboardWeekly");
			Click("LeaderboardGlobal");
			EngineLoop.RunFor(1f);
			Assert.Equal(new[] { "Friend", "Me", "Stranger" }, BoardNames());
		}

		[Fact]
		public void AFacebookPlayerIsSignedInAgainOnALaterStart()
		{
			// A unique session file in the temp folder keeps the sign-in on disk across the
			// simulated restart.
			FacebookCombo.sessionFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			FacebookCombo.userId = Guid.NewGuid().ToString("N");
			EngineLoop.RunFor(0.5f);
			Click("Login");
			Click("LoginFacebook");
			Wait(() => Profile.IsRegistered);

			// A new process holds only what the device keeps.
			typeof(InterstellarProfileManager).GetField("currentSaveGame", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(ScreenMainSplash).GetField("firstRun", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
			typeof(FacebookSession).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(FacebookCombo).GetField("session", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(FacebookCombo).GetField("readFile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			GameScene.Build();

			Wait(() => SocialPlatformManager.GetLoggedInPlatform() != null);
			Assert.Equal(FacebookCombo.userId, SocialPlatformManager.GetUser().socialId);
			Assert.NotNull(GameObject.Find("Play"));
		}

		[Fact]
		public void ASignedInDeviceRegistersForPushNotifications()
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			Register();

			// Waits for this exact log line, since registration for push completes after Register
			// returns.
			Wait(() => logs.Contains("[PUSH] Registered device: True"));
		}

		[Fact]
		public void CrashReportingStartsWithTheScene()
		{
			GameScene.Build();
			EngineLoop.Step();

			// The exact log line shows the crash reporting start call ran during the first engine
			// step.
			Assert.Contains("AndroidJavaClass com.crashlytics.android.Crashlytics.start: not on Android", logs);
		}

		[Fact]
		public void BackFromTheBackgroundRequestsTheAppOpenPlacement()
		{
			GameScene.Build();
			EngineLoop.RunFor(1f);
			// Counts earlier app-open requests so only the one added by the background return is
			// checked.
			int opened = Upsight.requests.Count(request => request == "app open");

			Device.Apply(new[] { "background" });

			Assert.Equal(opened + 1, Upsight.requests.Count(request => request == "app open"));
		}

		/// <summary>
		/// The player, signed in, opens the share popup on the own system and shares.
		/// </summary>
		private static void Share()
		{
			// Set on the signed-in player's save before playing to the own system.
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer" };
			EngineLoop.RunFor(0.5f);
			PlayToTheOwnSystem();
			Click("Screenshot");
			Wait(() => GameScene.Popup.Current is StatePopupShareSolarSystemPopup);
			Click("PopupShareShare");
		}

		[Fact]
		public void ASharedScreenshotsResultShowsOverTheSharePopup()
		{
			GameScene.Build();
			LoginFacebook("Ann");
			Share();

			Wait(() => GameScene.Popup.Current is StatePopupInfo);
			Assert.Equal("Your solar system was shared.", GameObject.Find("PopupInfo").transform.Find("Description").GetComponent<UILabel>().localizedText);
			Click("PopupInfoClose");
			Wait(() => GameScene.Popup.Current is StatePopupShareSolarSystemPopup);
		}

		[Fact]
		public void AFailedRetryShowsANewRetryPopupAndCancelClosesTheShareToo()
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			Register();
			Share();
			Wait(() => GameScene.Popup.Current is StatePopupConfirmCancel);
			// Keeps the popup screen and its first request; after Confirm the same screen must
			// show a new request object, meaning the retry failed again.
			PopupScreen retry = ((PopupState)GameScene.Popup.Current).Screen;
			PopupRequest first = retry.Request;

			Click("PopupConfirmCancelConfirm");
			Wait(() => GameScene.Popup.Current is StatePopupConfirmCancel && retry.Request != first);
			Click("PopupConfirmCancelCancel");
			// Cancel closes both the retry and the share popup, leaving the wait state; the half
			// second checks it stays.
			Wait(() => GameScene.Popup.Current is StateMainWait);
			EngineLoop.RunFor(0.5f);
			Assert.IsType<StateMainWait>(GameScene.Popup.Current);
		}
	}
}
