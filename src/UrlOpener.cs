/*
 * Opens the serialized URL after dropping a leading "@", or one "!" of a leading "!!", so "!!x"
 * opens "!x".
 */
using UnityEngine;

public class UrlOpener : MonoBehaviour {
	
	[SerializeField]
	SerializedString url;
	
	public void OpenUrl(){
		string theUrl = (string)url.value;
		if(theUrl.StartsWith("@")){
			theUrl = theUrl.Substring(1);
		}else if(theUrl.StartsWith("!!")){
			theUrl = theUrl.Substring(1);
		}
		Debug.Log("OPEN URL: " + theUrl);
		Application.OpenURL(theUrl);
	}
}
