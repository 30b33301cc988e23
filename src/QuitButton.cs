/*
 * Draws an Exit button, a square of one fifth the screen height, that loads scene 0.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour {
    private void OnGUI() {
        if (GUI.Button(
            new Rect(Screen.width - (Screen.height / 5), 0, Screen.height / 5, Screen.height / 5), "Exit")
            ) {
            Application.LoadLevel(0);
        }
    }
}
