/*
 * Caps the frame rate at 60 and shows, in a box at the bottom-left, a rate sampled every 0.1
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class FpsCounter : MonoBehaviour
{
    int fps;

    void Start()
    {
        Application.targetFrameRate = 60;
        StartCoroutine(UpdateFps());
    }

    IEnumerator UpdateFps()
    {
        while (true)
        {
            // The rate comes from a single frame, not an average: a deltaTime of 0.02 shows 50.
            fps = Mathf.RoundToInt(1.0f / Time.deltaTime);
            yield return new WaitForSeconds(.1f);
        }
    }

    void OnGUI()
    {
        GUIScaler.ScaleGUI(new Vector2(0,Screen.height));
        GUI.depth = -10;
        Rect r = new Rect(0, Screen.height-25, 75, 25);
        GUI.Box(r, GUIContent.none);
        GUI.Box(r, "FPS: " + fps);
    }
}
