/*
 * Each time the object is enabled, shows one randomly chosen entry from Texts on the label.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class RandomTextOnEnableLabel : MonoBehaviour {
	
	[SerializeField] SerializedString[] Texts;
	 
	private void OnEnable() {
		var label = GetComponent<UILabel>();
		if (label != null) {
			label.text = Texts.Random();
		}
	}
	
}
