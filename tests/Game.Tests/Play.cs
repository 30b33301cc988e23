using System;
using System.Reflection;
using GUINodes;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// What the tests do as a player: wait for the game, click, read labels, make an account.
	/// </summary>
	internal static class Play
	{
		public const string Password = "secret1";

		public static void Wait(Func<bool> condition)
		{
			Assert.True(EngineLoop.RunUntil(condition, 3000));
		}

		public static void Click(string button)
		{
			Assert.True(GameScene.Click(button), "no button " + button);
		}

		public static string Label(string name)
		{
			return GameObject.Find(name).GetComponent<UILabel>().text.Value;
		}

		/// <summary>
		/// Registers a new account, a new email unless one is given, and signs in with it.
		/// </summary>
		public static void Register(string email = null, string name = "Ann")
		{
			LoginResult result = null;
			InterstellarProfileManager.RegisterEmail(email ?? Guid.NewGuid().ToString("N") + "@example.com", Password, name, (error, login) => result = login);
			Wait(() => result != null);
			// The new account's own saves land before the caller's next save can overtake them.
			EngineLoop.Step();
		}

		/// <summary>
		/// One line of the player's input, which must be understood.
		/// </summary>
		public static void Do(params string[] line)
		{
			Assert.True(Device.Apply(line), string.Join(" ", line));
		}

		/// <summary>
		/// A tap where the main camera sees the point of the game plane.
		/// </summary>
		public static void Tap(Vector2 position)
		{
			Tap(new Vector3(position.x, 0f, position.y));
		}

		/// <summary>
		/// A tap where the main camera sees the world point.
		/// </summary>
		public static void Tap(Vector3 world)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			Do("tap", screen.x.ToString(), screen.y.ToString());
		}

		/// <summary>
		/// Drags behind the ship while the slingshot holds time, then lets go.
		/// </summary>
		public static void Launch()
		{
			EngineLoop.Step();
			ShipHandle ship = Hub.Ship.Instance;
			Vector3 behind = Camera.main.WorldToScreenPoint((ship.shipPhysics.position - ship.shipPhysics.velocity.normalized * 30f).x0y());
			Do("hold", behind.x.ToString(), behind.y.ToString(), "0.5");
		}

		/// <summary>
		/// From the splash through the galaxy map to the player's own system.
		/// </summary>
		public static void PlayToTheOwnSystem()
		{
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
			Click("GalaxyMapMySolarSystem");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
		}

		/// <summary>
		/// A newly registered player from the splash through the big bang into the own system.
		/// </summary>
		public static void PlayThroughTheBigBang()
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			Register();
			EngineLoop.RunFor(0.5f);
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainBigBangCutscene);
			EngineLoop.RunFor(0.5f);
			Do("tap", "640", "360");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
		}

		/// <summary>
		/// A newly registered player with these research points, past the tutorials, from the splash
		/// on the galaxy map.
		/// </summary>
		public static void RegisterOnTheMap(int researchPoints)
		{
			GameScene.Build();
			InterstellarProfileManager.Logout(true);
			Register();
			InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints = researchPoints;
			InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted = new[] { "Designer", "Gameplay" };
			EngineLoop.RunFor(0.5f);
			Click("Play");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
		}

		/// <summary>
		/// Such a player in the designer of their own system.
		/// </summary>
		public static void OpenDesigner(int researchPoints)
		{
			RegisterOnTheMap(researchPoints);
			Click("GalaxyMapMySolarSystem");
			Wait(() => GameScene.Main.Current is StateMainMySolarSystem);
			Click("Customize");
			EngineLoop.RunFor(0.2f);
		}

		/// <summary>
		/// Leaves the game or the designer for the galaxy map through the pause menu.
		/// </summary>
		public static void QuitToTheMap()
		{
			Click("PauseButton");
			Click("Quit");
			Wait(() => GameScene.Main.Current is StateMainGalaxyMap);
		}

		/// <summary>
		/// What a new process would find: only the save on the device and a splash that has not
		/// yet tried to sign in.
		/// </summary>
		public static void Restart()
		{
			typeof(InterstellarProfileManager).GetField("currentSaveGame", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(ScreenMainSplash).GetField("firstRun", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
			GameScene.Build();
		}
	}
}
