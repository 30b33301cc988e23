/*
 * Checks that the device's UI culture, or the language picked in the debug menu, decides both the
 * shown text and the measurement units, and that the text sheets can be reloaded from disk at run
 * time. Each test builds its own scene. The German tests change CurrentUICulture only while
 * GameScene.Build runs, so the culture must be read at build time. Dispose logs out after every
 * test so no signed-in player carries into the next one.
 */
using System;
using System.Globalization;
using System.IO;
using GUINodes;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class LocalizationTests : IDisposable
	{
		public void Dispose()
		{
			InterstellarProfileManager.Logout(true);
		}

		/// <summary>
		/// Resolves a key through a fresh localized string item with no effect, so the result is
		/// the active sheet's plain value; a key the sheet lacks comes back unchanged, e.g.
		/// "no_such_key".
		/// </summary>
		private static string Text(string key)
		{
			return new Localization.LocalizedStringItem("text", key, StringItem.Effect.NoEffect).Value;
		}

		/// <summary>
		/// Parses the second space-separated word, allowing thousands separators in the invariant
		/// culture, so "Distance 1,234 miles" gives 1234; a label with a single word throws.
		/// </summary>
		private static int Number(string text)
		{
			return int.Parse(text.Split(' ')[1], NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A fresh scene on a device in German.
		/// </summary>
		private static void BuildInGerman()
		{
			CultureInfo device = CultureInfo.CurrentUICulture;
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			try
			{
				GameScene.Build();
			}
			finally
			{
				// The device culture is restored in finally even if the build throws, so only the
				// scene built here is German and later tests see the original culture.
				CultureInfo.CurrentUICulture = device;
			}
		}

		[Fact]
		public void TheDevicesLocaleChoosesTheSheetAndAMissingKeyShowsTheKey()
		{
			BuildInGerman();

			Assert.Equal("Die Passwörter stimmen nicht überein.", Text("newaccount_errorpasswords"));
			// The German device also selects metric units, not only the German sheet.
			Assert.Equal(Localization.MeasurementHelper.SystemType.Metric, InterstellarUnits.CurrentUnitSystem);
			Assert.Equal("no_such_key", Text("no_such_key"));
		}

		[Fact]
		public void PatchesAreNamedInThePlayersLanguage()
		{
			BuildInGerman();
			Register();
			EngineLoop.RunFor(0.5f);
			Click("PauseButton");
			Click("Patches");

			Assert.Equal("Planetenmacher", Label("Title"));
			Assert.Equal("Füge deinem Sonnensystem 5 Planeten hinzu", Label("Description"));
		}

		[Fact]
		public void TheDebugMenuDownloadsTheSheetsFromTheGameLocalizer()
		{
			string sheet = Path.Combine(Resources.RootPath, "Localization", "English_USA.json");
			string sheetNow = File.ReadAllText(sheet);
			GameScene.Build();
			Do("key", "I");
			Do("press", "Localization");
			try
			{
				// The Game Localizer has a newer text than the build.
				File.WriteAllText(sheet, sheetNow.Replace("\"Level {level}\"", "\"Rank {level}\""));
				// The file is edited before the download, so the reload must read the sheet from
				// disk; the Wait is needed because the reload is not done when the press returns.
				Do("press", "Download", "from", "Game", "Localizer");
				Wait(() => Localization.downloadFinished);
				Assert.Equal("Rank {level}", Text("hud_level"));
			}
			finally
			{
				// Restores the file text and downloads again even when the assert fails, so later
				// tests see the sheet the build shipped with.
				File.WriteAllText(sheet, sheetNow);
				Do("press", "Download", "from", "Game", "Localizer");
				Wait(() => Localization.downloadFinished);
			}
		}

		[Fact]
		public void APrefixedLabelShowsItsTextOnceInTheLanguageChosenLastAndIsLeftAloneOnceGone()
		{
			GameScene.Build();
			MovieButton movie = new GameObject("Movie").AddComponent<MovieButton>();
			GameScene.Set(movie, "jsonUrl", new SerializedString());
			UILabel label = new GameObject("Prefixed").AddComponent<UILabel>();
			label.text = new Localization.LocalizedStringItem("text", "newaccount_errorpasswords", StringItem.Effect.NoEffect);
			PostPrefixLocalizedString wrapper = label.gameObject.AddComponent<PostPrefixLocalizedString>();
			// The label is wrapped in "<" and ">"; after German then English, the expected text is
			// the English value upper-cased and wrapped once, so the last language wins and the
			// wrapping is not repeated per change.
			GameScene.Set(wrapper, "prefix", "<");
			GameScene.Set(wrapper, "postfix", ">");
			Do("key", "I");
			Do("press", "Localization");
			Do("press", "German", "(Germany)");
			Do("press", "English", "(USA)");
			Assert.Equal("<" + Text("newaccount_errorpasswords").ToUpperInvariant() + ">", label.localizedText);

			// A label and a movie button gone with their scene are left alone: the button no longer
			// clears the cached text of its kind.
			string shown = label.localizedText;
			UnityEngine.Object.Destroy(label.gameObject);
			UnityEngine.Object.Destroy(movie.gameObject);
			// Destroy takes effect only at the end of a frame, so one engine step is needed before
			// the language change or the objects would still react to it.
			EngineLoop.Step();
			// The key is set just before the change and read right after it; DeleteKey runs before
			// the asserts so the prefs are cleaned up even when an assert fails.
			PlayerPrefs.SetString("MovieButtonJSON", "{}");
			Do("press", "German", "(Germany)");
			bool cached = PlayerPrefs.HasKey("MovieButtonJSON");
			PlayerPrefs.DeleteKey("MovieButtonJSON");
			Assert.Equal(shown, label.localizedText);
			Assert.True(cached);
		}

		[Fact]
		public void TheHudShowsMissionTimeAndDistanceInTheUnitsOfTheLanguageChosenInTheDebugMenu()
		{
			GameScreenTests.TapASystem("Designer", "Gameplay");
			Wait(() => GameScene.Main.Current is StateMainGame);
			EngineLoop.RunFor(1f);
			Play.Launch();
			EngineLoop.RunFor(3f);

			Assert.Matches(@"^Local time 0d 00:00:0[2-4]$", Label("LocalTime"));
			Assert.Matches(@"^Earth time 0d 00:00:\d\d$", Label("EarthTime"));
			// Substring(11) drops the eleven-character "Local time " and "Earth time " prefixes,
			// leaving equal-width "0d 00:00:SS" strings whose ordinal order is time order, so
			// earth time must be at least local time.
			Assert.True(string.CompareOrdinal(Label("EarthTime").Substring(11), Label("LocalTime").Substring(11)) >= 0);

			Device.Apply(new[] { "key", "I" });
			// Before any language is chosen the distance reads in miles, so the default sheet uses
			// imperial units.
			Assert.Matches(@"^Distance [\d,]+ miles$", Label("TotalDistance"));
			int miles = Number(Label("TotalDistance"));
			Assert.True(miles > 0);
			Device.Apply(new[] { "press", "Localization" });
			Device.Apply(new[] { "press", "German", "(Germany)" });

			Assert.StartsWith("Eigenzeit 0T 00:00:0", Label("LocalTime"));
			Assert.Matches(@"^Strecke [\d,]+ km$", Label("TotalDistance"));
			// The km label must be the miles value times 1.609 within 2, e.g. 100 miles allows
			// 158.9 to 162.9 km, covering rounding in both labels.
			Assert.InRange(Number(Label("TotalDistance")), miles * 1.609f - 2f, miles * 1.609f + 2f);
		}
	}
}
