/*
 * Shows the version string stored in PlayerPrefs in the bottom-right corner of the screen, or
 * "Undefined" when none is stored.
 */
using UnityEngine;

public class UIVersion : MonoBehaviour {
    [SerializeField]
    GUIStyle guiStyle;
    string currentVersion;
    Rect labelRect;

    protected void Awake() {
        currentVersion = PlayerPrefs.GetString("version");

        // The position is fixed from the screen size at Awake, so a later resolution change leaves
        // the label where it was.
        labelRect = new Rect(Screen.width - 100, Screen.height - 30, 100, 30);

        if (string.IsNullOrEmpty(currentVersion)) {
            currentVersion = "Undefined";
        }
    }

    protected void OnGUI() {
        GUI.Label(labelRect, currentVersion, guiStyle);
    }
}
