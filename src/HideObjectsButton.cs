/*
 * Deactivates every object in the serialized list when the button is clicked.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class HideObjectsButton : MonoBehaviour {
	
	[SerializeField]
	GameObject[] HideObjects;

  void OnClick() {
		for(int i=0;i<HideObjects.Length;++i){
		HideObjects[i].SetActive(false);
		}
  }
}
