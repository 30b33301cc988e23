/*
 * Activates every object in the serialized list when the button is clicked.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ShowObjectsButton : MonoBehaviour {
	
	[SerializeField]
	GameObject[] ShowObjects;

  void OnClick() {
		for(int i=0;i<ShowObjects.Length;++i){
		ShowObjects[i].SetActive(true);
		}
  }
}
