/*
 * Drives the account screens of a freshly built game scene by clicking and typing into UI objects
 * found by name, then checks the player's profile, the account and main state machines and the
 * popup texts. Every test starts logged out through Start and ends logged out through Dispose.
 * Each test uses fresh email addresses, so it never meets an account made by another test or run.
 * Replies come later, so each action is followed by Wait on a visible result or a short
 * EngineLoop.RunFor before asserting.
 */
using System;
using GUINodes;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>
	/// xUnit makes a new instance for each test and calls Dispose after it, whether the test passed
	/// or failed.
	/// </summary>
	public class AccountTests : IDisposable
	{

		/// <summary>
		/// The device is left with an unregistered player for the tests that follow.
		/// </summary>
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		private static string NewEmail()
		{
			// The N format gives 32 hex digits without hyphens, so each call makes an address that
			// no earlier test has registered.
			return Guid.NewGuid().ToString("N") + "@example.com";
		}

		/// <summary>
		/// A fresh scene with an unregistered player.
		/// </summary>
		private static void Start()
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			EngineLoop.RunFor(0.5f);
		}

		private static void Type(string input, string text)
		{
			// The text goes to whatever UICamera.selectedObject holds, so the input is selected by
			// name first.
			UICamera.selectedObject = GameObject.Find(input);
			UICamera.Type(text);
		}

		/// <summary>
		/// This is read again on each use through CurrentSaveGame, so after a logout or login it
		/// gives the current save's profile rather than an earlier one.
		/// </summary>
		private static InterstellarProfile Profile { get { return InterstellarProfileManager.CurrentSaveGame.Profile; } }

		/// <summary>
		/// Walks the menus in the order a player would, accepting the terms before the four fields
		/// are typed; the outcome shows up later, so callers wait for a popup.
		/// </summary>
		private static void FillNewAccount(string name, string email, string password, string passwordCheck)
		{
			Click("Login");
			Click("CreateAccount");
			Click("ClickWrapAccept");
			Type("NewAccountName", name);
			Type("NewAccountEmail", email);
			Type("NewAccountPassword", password);
			Type("NewAccountPasswordCheck", passwordCheck);
			Click("NewAccountSubmit");
		}

		private static void LoginByEmail(string email, string password)
		{
			Click("Login");
			Click("LoginEmail");
			Type("LoginEmailEmail", email);
			Type("LoginEmailPassword", password);
			Click("LoginEmailSubmit");
		}

		[Fact]
		public void RegisteringByEmailSignsInAndLeavesTheSplash()
		{
			Start();
			FillNewAccount("Ann", NewEmail(), Password, Password);
			Wait(() => GameObject.Find("PopupInfoClose") != null);
			Assert.Equal("Your account was created.", Label("Description"));
			Click("PopupInfoClose");

			Assert.True(Profile.IsRegistered);
			Assert.Equal("Ann", Profile.User.name);
			Assert.IsType<StateAccountWait>(GameScene.Account.Current);
			Assert.IsNotType<StateMainSplash>(GameScene.Main.Current);
		}

		[Theory]
		[InlineData("Ann", "", Password, Password, "Please fill in all fields.")]
		[InlineData("Ann", "new", Password, "secret2", "The passwords do not match.")]
		[InlineData("Ann", "new", "short", "short", "The password is too short.")]
		[InlineData("Ann", "taken", Password, Password, "An account with this email already exists.")]
		public void TheNewAccountFormRefusesWhatItChecks(string name, string email, string password, string passwordCheck, string message)
		{
			Start();
			string taken = NewEmail();
			// Every row registers first and then logs out, so the taken row has an existing
			// account and the form is shown to an unregistered player.
			Register(taken);
			InterstellarProfileManager.Logout(true);
			// The markers are swapped in here: taken gives the address registered just above, new
			// gives a fresh one, and anything else, such as the empty string, is typed as given.
			FillNewAccount(name, email == "taken" ? taken : email == "new" ? NewEmail() : email, password, passwordCheck);
			Wait(() => GameObject.Find("Description") != null);

			Assert.Equal(message, Label("Description"));
			Assert.False(Profile.IsRegistered);
			// The refusal may come in either popup, so whichever close button exists is clicked.
			Click(GameObject.Find("PopupInfoClose") != null ? "PopupInfoClose" : "PopupConfirmCancelCancel");
		}

		[Fact]
		public void LoggingInByEmailLoadsTheAccount()
		{
			Start();
			string email = NewEmail();
			Register(email);
			string id = Profile.Id;
			InterstellarProfileManager.Logout(true);

			LoginByEmail(email, Password);
			Wait(() => Profile.IsRegistered);
			EngineLoop.RunFor(0.2f);

			Assert.Equal(id, Profile.Id);
			Assert.IsType<StateAccountWait>(GameScene.Account.Current);
			Assert.IsNotType<StateMainSplash>(GameScene.Main.Current);
		}

		[Fact]
		public void AWrongPasswordGivesTheErrorPopup()
		{
			Start();
			string email = NewEmail();
			Register(email);
			InterstellarProfileManager.Logout(true);

			LoginByEmail(email, "wrong12");
			Wait(() => GameObject.Find("PopupConfirmCancel") != null);

			// A wrong password is answered with the confirm-or-cancel popup, and cancelling leaves
			// the player on the email login.
			Assert.Equal("The email or password is wrong.", Label("Title"));
			Assert.False(Profile.IsRegistered);
			Click("PopupConfirmCancelCancel");
			Assert.IsType<StateAccountLoginEmail>(GameScene.Account.Current);
		}

		[Fact]
		public void LoggingInWithFacebookMakesAnAccountOfTheFacebookUser()
		{
			Start();
			// The login is expected to take this id and name, as the assertions below check; the
			// id is cleared at the end.
			FacebookCombo.userId = Guid.NewGuid().ToString("N");
			FacebookCombo.userName = "Bea";
			Click("Login");
			Click("LoginFacebook");
			Wait(() => Profile.IsRegistered);
			EngineLoop.RunFor(0.2f);

			Assert.Equal(UserData.SocialPlatformId.facebook, Profile.User.socialPlatform);
			Assert.Equal(FacebookCombo.userId, Profile.User.socialId);
			Assert.Equal("Bea", Profile.User.name);
			Assert.IsNotType<StateMainSplash>(GameScene.Main.Current);
			FacebookCombo.userId = null;
		}

		[Fact]
		public void ALaterStartSignsInAgain()
		{
			Start();
			string email = NewEmail();
			Register(email);
			// The name is changed on the service only, so the profile here still says Ann until
			// the next start fetches it.
			WebService.WebServiceClient.ChangeDisplayName(email, Password, "Cleo", null);
			EngineLoop.RunFor(0.2f);
			Assert.Equal("Ann", Profile.User.name);

			int logins = 0;
			// Counts the email logins logged during the restart; exactly one shows that the start
			// signed in again without repeating the login.
			Application.LogCallback logged = (text, trace, type) => { if (text.StartsWith("[Flurry] Login using email address")) logins++; };
			Application.logMessageReceived += logged;
			Restart();
			Wait(() => Profile.User.name == "Cleo");
			EngineLoop.RunFor(0.5f);
			Application.logMessageReceived -= logged;
			Assert.Equal(1, logins);
			Assert.NotNull(GameObject.Find("Play"));
			Assert.Null(GameObject.Find("Login"));
		}

		[Fact]
		public void LoggingOutLeavesTheAccountOnTheNextStartToo()
		{
			Start();
			Register(NewEmail());
			EngineLoop.RunFor(0.2f);

			Click("Logout");
			Assert.False(Profile.IsRegistered);
			Assert.NotNull(GameObject.Find("Login"));

			// The logout must hold across a restart: the player stays unregistered and the Login
			// button is still shown.
			Restart();
			EngineLoop.RunFor(0.5f);
			Assert.False(Profile.IsRegistered);
			Assert.NotNull(GameObject.Find("Login"));
		}

		[Fact]
		public void SavedProgressComesBackWithTheAccount()
		{
			Start();
			string email = NewEmail();
			Register(email);
			InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled = 1234f;
			bool saved = false;
			// The callback's argument is an error flag, so saved turns true only when the save has
			// no error.
			InterstellarProfileManager.SaveGameData(Profile, error => saved = !error);
			Wait(() => saved);
			InterstellarProfileManager.Logout(true);
			// Logging out leaves the device with empty progress, so the 1234 read after the login
			// must come from the account.
			Assert.Equal(0f, InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled);

			LoginResult result = null;
			InterstellarProfileManager.LoginEmail(email, Password, (error, login) => result = login);
			Wait(() => result != null);

			Assert.Equal(1234f, InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled);
			Assert.Same(InterstellarProfileManager.CurrentSaveGame.GameData, Profile.GameData);
		}

		[Fact]
		public void AForgottenPasswordIsSentAndTheLoginShownAgain()
		{
			Start();
			string email = NewEmail();
			Register(email);
			InterstellarProfileManager.Logout(true);

			Click("Login");
			Click("LoginEmail");
			Click("ForgotPassword");
			Type("ForgotPasswordEmail", email);
			Click("ForgotPasswordSubmit");
			Wait(() => GameObject.Find("PopupInfoClose") != null);
			Assert.Equal("We sent you an email to reset your password.", Label("Description"));
			Click("PopupInfoClose");

			Assert.IsType<StateAccountLoginEmail>(GameScene.Account.Current);
		}

		[Fact]
		public void ProgressOnTheDeviceThatDiffersFromTheAccountIsAConflict()
		{
			Start();
			string email = NewEmail();
			Register(email);
			// The account saves 500 experience, then the device, logged out, is set to 20, so
			// logging in finds that the two differ.
			InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience = 500;
			InterstellarProfileManager.SaveGameData(Profile, null);
			EngineLoop.RunFor(0.2f);
			InterstellarProfileManager.Logout(true);
			InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience = 20;

			LoginByEmail(email, Password);
			Wait(() => GameObject.Find("PopupConfirmCancelConfirm") != null);
			Assert.Equal("The progress on this device differs from your account's. Confirm keeps your account's progress, Cancel keeps this device's.", Label("Description"));
			// The account's 500 is already in the current save while the popup waits.
			Assert.Equal(500, InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience);
			Click("PopupConfirmCancelConfirm");
			Assert.IsType<StateAccountWait>(GameScene.Account.Current);
		}
	}
}
