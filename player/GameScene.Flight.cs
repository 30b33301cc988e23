// The first scene's flight part: input, the spawners of the system, ship and exit, and the game
// managers.
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildFlight()
		{
			// The hubs keep what they found in the scene before; a new scene is looked up anew.
			Forget(null, typeof(Hub), "input", "zoomEvents");
			Forget(Hub.Ship, typeof(ShipHub), "spawner", "blackholeShipSpawner");
			Forget(Hub.SolarSystem, typeof(SolarSystemHub), "spawner", "exitSpawner", "designerManager");
			// Time held by the objects of the scene before is let go.
			((System.Collections.IDictionary)typeof(TimeManager).GetField("modifiers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			Object.Instantiate(Resources.Load("Flight"));
		}

		private static void Forget(object hub, System.Type type, params string[] fields)
		{
			foreach (string field in fields)
			{
				type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).SetValue(hub, null);
			}
		}
	}
}
