/*
 * Loads the scene named in the serialized field when OnClick runs.
 */
using UnityEngine;

public class LoadSceneButton : MonoBehaviour {

	[SerializeField] string sceneName;

	private void OnClick() {
		Application.LoadLevel(sceneName);
	}
}
