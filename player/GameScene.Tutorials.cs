// The first scene's tutorial part: the galaxy map's Home button as the galaxy-map tutorial's mask finds it.
using GUINodes;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildTutorials()
		{
			// The button takes touches, and the mask frames it between its two looked-up corners.
			GameObject home = Main.GetComponentInChildren<StateMainGalaxyMap>(true).SceneObjects[0].transform.Find("GalaxyMapHome").gameObject;
			home.AddComponent<BoxCollider>();
			AddChild<TransformLookup>(home, "GalaxyMapHomeTopLeft").transform.localPosition = new Vector3(-0.5f, 0.5f, 0f);
			AddChild<TransformLookup>(home, "GalaxyMapHomeBottomRight").transform.localPosition = new Vector3(0.5f, -0.5f, 0f);
		}
	}
}
