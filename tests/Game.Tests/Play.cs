using System;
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
		}
	}
}
