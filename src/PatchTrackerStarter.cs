/*
 * Awake creates the patch prefab under the UI canvas camera, looking the canvas up by uiCanvasTag
 * first and then by the alternative tag. Start waits one frame. It then keeps waiting, frame by
 * frame, until every listed tutorial chapter appears in the save's TutorialsCompleted. Only then
 * does it start tracking on every patch in PatchesLibrary.
 */
using UnityEngine;
using System.Collections;

public class PatchTrackerStarter : MonoBehaviour {
		
	[SerializeField] GameObject patchPrefab;
	[SerializeField] string[] trackAfterTutorialChaptersCompleted;

	[SerializeField] string uiCanvasTag = "UICanvas";
	[SerializeField] string uiCanvasTagAlternative = "GUINodesUIRoot";

	void Awake() {
		var instance = (GameObject)Instantiate(patchPrefab);
		var uiCanvas = Hierarchy.GetComponentWithTag<Transform>(uiCanvasTag);
		if (uiCanvas == null) {
			uiCanvas = Hierarchy.GetComponentWithTag<Transform>(uiCanvasTagAlternative);
		}
		var toastCamera = uiCanvas.GetComponentInChildren<Camera>();
		instance.transform.parent = toastCamera.transform;
		// The reset comes after reparenting, so the instance sits at the camera's own position.
		instance.transform.Reset();
	}
	
	IEnumerator Start() {
		
		yield return null;
		// An empty chapter list starts tracking right after the first frame; otherwise the loop
		// rechecks every chapter once per frame.
		var startTracking = trackAfterTutorialChaptersCompleted.Length == 0;
		while (!startTracking) {
			yield return null;
			startTracking = true;
			for (var i = 0; i < trackAfterTutorialChaptersCompleted.Length; i++) {
				if (!InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted.Contains(trackAfterTutorialChaptersCompleted[i])) {
					startTracking = false;
					break;
				}
			}
		}

		for (var i = 0; i < PatchesLibrary.Patches.Length; ++i) {
			PatchesLibrary.Patches[i].StartTracking();
		}

	}
	

}
