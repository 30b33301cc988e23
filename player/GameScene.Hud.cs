// The flight HUD's links to the parts of the first scene built after the interface: the ship
// spawner whose ship the power warning follows, and the camera that sees it.
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildHud()
		{
			PowerUI power = Main.GetComponentInChildren<GUINodes.StateMainGame>(true).SceneObjects[0].GetComponent<PowerUI>();
			Set(power, "shipSpawner", Hierarchy.GetComponentWithTag<ShipSpawner>("ShipSpawner"));
			Set(power, "gameCamera", Camera.main);
		}
	}
}
