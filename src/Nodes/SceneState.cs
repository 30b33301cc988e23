using UnityEngine;

namespace Nodes
{
	/// <summary>
	/// A state that shows its screen's objects while it is active and hides them otherwise.
	/// </summary>
	public class SceneState : State
	{
		[SerializeField]
		private GameObject[] sceneObjects = new GameObject[0];

		public GameObject[] SceneObjects { get { return sceneObjects; } set { sceneObjects = value; } }

		protected override void OnActivate()
		{
			SetVisible(true);
		}

		protected override void OnDeactivate()
		{
			SetVisible(false);
		}

		private void SetVisible(bool visible)
		{
			foreach (GameObject sceneObject in sceneObjects)
			{
				sceneObject.SetActive(visible);
			}
		}
	}
}
