/*
 * Draws "-Journey complete!-" across the whole screen, with the GUI scale centred on the screen.
 */
using UnityEngine;

public class JourneyComplete : MonoBehaviour
{
    [SerializeField]
    private GUIStyle titleStyle;

    void OnGUI()
    {
        GUIScaler.ScaleGUI(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "-Journey complete!-", titleStyle);
    }
}
