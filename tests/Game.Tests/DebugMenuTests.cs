using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class DebugMenuTests : IDisposable
	{
		public void Dispose()
		{
			// Runs after every test, so a registered or logged-in profile from one test never
			// becomes the starting state of the next.
			InterstellarProfileManager.Logout(true);
		}

		/// <summary>
		/// A fresh scene with a registered player and the debug menu opened on that tab.
		/// </summary>
		private static void Open(string tab, string email = null)
		{
			GameScene.Build();
			// The scene must exist before Register runs; the menu is toggled only once the player
			// is set, and Press asserts, so a missing tab fails here rather than in a later check.
			Register(email);
			Device.Apply(new[] { "key", "I" });
			Press(tab);
		}

		private static void Press(string text)
		{
			// The label's words become separate arguments, e.g. "press Login with EMAIL" is passed
			// as four strings; Device.Apply returns false when no drawn control matched.
			Assert.True(Device.Apply(("press " + text).Split(' ')), "no GUI control " + text);
		}

		private static bool Shows(string text)
		{
			// Substring match over every drawn line, unlike Assert.Contains on GUI.Drawn, which
			// needs a whole drawn line to be equal.
			return GUI.Drawn.Any(line => line.Contains(text));
		}

		[Fact]
		public void KeyIOpensTheMenuWithItsTabsAndPausesTheGameUntilClosed()
		{
			GameScene.Build();
			EngineLoop.Step();
			Assert.False(Shows("[Profile]"));

			Device.Apply(new[] { "key", "I" });
			// The tab bar is one drawn line, so this exact string also pins the tab order; opening
			// the menu sets timeScale to 0.
			Assert.Contains("[Profile] [Progress] [Save Game] [Localization] [Logging] [Social] [X]", GUI.Drawn);
			Assert.Equal(0f, Time.timeScale);

			Device.Apply(new[] { "key", "I" });
			// Frames must pass after the second key press before the menu is gone and timeScale is
			// back at 1.
			EngineLoop.RunFor(0.5f);
			Assert.False(Shows("[Profile]"));
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheProfileTabLogsOutAndInByEmail()
		{
			// A new GUID keeps the address unique, so registering never meets an account left by
			// an earlier run.
			string email = Guid.NewGuid().ToString("N") + "@example.com";
			Open("Profile", email);
			Assert.Contains("Email: " + email, GUI.Drawn);

			Press("Logout");
			Assert.False(InterstellarProfileManager.CurrentSaveGame.Profile.IsRegistered);
			Assert.Contains("Type: NOT REGISTRED", GUI.Drawn);

			// The write commands fill the menu fields by their labels; the login is asynchronous,
			// so Wait polls until the success line is drawn.
			Assert.True(Device.Apply(new[] { "write", "Email:", email }));
			Assert.True(Device.Apply(new[] { "write", "Password:", Password }));
			Press("Login with EMAIL");
			Wait(() => Shows("> Login successful!"));
			Assert.Equal(email, InterstellarProfileManager.CurrentSaveGame.Profile.User.email);
		}

		[Fact]
		public void TheProgressTabEditsProgressAndSavesItToTheWebService()
		{
			string email = Guid.NewGuid().ToString("N") + "@example.com";
			Open("Progress", email);
			Press("+ 100");
			Assert.Contains("ResearchPoints: 100 [- 10000] [- 100] [+ 100] [+ 10000] [RESET]", GUI.Drawn);
			Press("Save data");
			// A second of engine time lets the save request finish before the session is dropped.
			EngineLoop.RunFor(1f);

			// Logging out and in again reloads the save from the service, so the 100 checked below
			// comes from stored data, not the local copy.
			InterstellarProfileManager.Logout(true);
			LoginResult result = null;
			InterstellarProfileManager.LoginEmail(email, Password, (error, login) => result = login);
			Wait(() => result != null);
			Assert.Equal(100, InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints);
		}

		[Fact]
		public void TheSaveGameTabDumpsTheSave()
		{
			string email = Guid.NewGuid().ToString("N") + "@example.com";
			Open("Save Game", email);
			Press("Dump save game");
			Assert.True(Shows("\"email\": \"" + email + "\""));
		}

		[Fact]
		public void TheLoggingTabShowsTheLog()
		{
			Open("Logging");
			Debug.Log("a line for the log tab");
			EngineLoop.Step();
			Assert.True(Shows("a line for the log tab"));
		}

		[Fact]
		public void TheSocialTabShowsThePlatformsState()
		{
			Open("Social");
			Assert.Contains("[*facebook] [twitter] [weibo] [brarolin] [email]", GUI.Drawn);
			Assert.False(Shows("not supported"));
			Press("weibo");
			Assert.Contains("Social platform not supported", GUI.Drawn);
		}

		[Fact]
		public void TheDebugLoadersSpawnTheTemplateAndStartTheTutorial()
		{
			// The parameters are read while the scene is built, and finally resets them even if
			// Build throws, so later scenes start without the debug loaders.
			ParameterGetter.Parameters = new[] { "debug_solar_system=two_planets", "debug_tutorial=Gameplay" };
			try
			{
				GameScene.Build();
			}
			finally
			{
				ParameterGetter.Parameters = new string[0];
			}
			Assert.Equal(4, Hub.SolarSystem.Instance.bodies.Count());

			EngineLoop.RunFor(2f);
			// Two seconds after start-up the tutorial window's title label reads Launch.
			Assert.Equal("Launch", UnityEngine.Object.FindObjectOfType<TutorialNotifier>().transform.Find("Window/Title").GetComponent<UILabel>().text.Value);
		}
	}
}
