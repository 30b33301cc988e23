// The first scene's flight part, the game's dependencies: input, the spawners of the system, ship
// and exit, and the game managers.
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildFlight()
		{
			Object.Instantiate(Resources.Load("Flight"));
		}
	}
}
