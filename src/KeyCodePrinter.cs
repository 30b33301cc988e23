/*
 * Logs the key code of each key-down GUI event to the console.
 */
using UnityEngine;

using ProjectCommon;

public class KeyCodePrinter : MonoBehaviour
{
	private void OnGUI()
	{
		if( Event.current.type == EventType.keyDown )
			Debug.Log( Event.current.keyCode );
	}
}
