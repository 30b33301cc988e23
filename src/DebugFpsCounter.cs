/*
 * Shows a smoothed frame rate on screen. A coroutine started in Start passes one sample per frame
 * to StoreFps, which writes it into a fixed-size ring buffer and a parallel list. OnGUI averages
 * the buffer through GetFps, formats the result to one decimal with ConvertToString, and draws it
 * near the top right in a lazily built style.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Allows us to see the fps in real time.
/// 
/// Attach this to any object in the scene to see the rough fps
/// </summary>
public class DebugFpsCounter : MonoBehaviour
{
    public int smoothingSteps = 10;

    private float[] fps;
    private int fpsIndex;
    private List<float> frameRate = new List<float>();
    private GUIStyle _style;

    void Start()
    {
        Application.targetFrameRate = 10060;
        // The buffer is sized once here, so smoothingSteps must be positive and set before Start.
        fps = new float[smoothingSteps];
        StartCoroutine(CalculateFps());
    }

    private IEnumerator CalculateFps()
    {
        while (true)
        {
            // Capture frame-per-second
            StoreFps(1.0f / Time.unscaledDeltaTime);
            yield return null;
        }
    }

    private float GetFps()
    {
        float total = 0;
        foreach (var f in fps)
        {
            total += f;
        }
        total /= smoothingSteps;
        return (total);
    }

    void StoreFps(float frames)
    {
        // This list keeps the last smoothingSteps entries, as the ring buffer does.
        if (frameRate.Count >= smoothingSteps)
            frameRate.RemoveAt(0);
        frameRate.Add(frames);

        fps[fpsIndex] = frames;
        fpsIndex++;
        // The write position wraps, so the oldest sample is overwritten; with 10 steps, index 9
        // goes to 0.
        fpsIndex %= smoothingSteps;
    }

    GUIStyle style
    {
        get
        {
            if (_style == null)
            {
                _style = new GUIStyle();
                // This uses integer division; for example, a width of 1920 gives 1920 / 800 = 2,
                // then 2 * 20 = 40.
                _style.fontSize = Screen.width / 800 * 20;
                _style.normal.textColor = Color.white;
            }
            return (_style);
        }
    }

    void OnGUI()
    {
        GUI.depth = -3000;
        Rect box = new Rect(Screen.width - Screen.width * 0.2f, 0.0f, 100, 25);
        GUI.Label(box, ConvertToString(GetFps(), 1), style);
    }

    private string ConvertToString(float value, int decimalPlace)
    {
        bool preNeg = value < 0;
        value = Mathf.Abs(value);

        // For example, 59.87 with one place floors to 598, giving "598" and then "59.8".
        int scaled = Mathf.FloorToInt(value * Mathf.Pow(10, decimalPlace));
        string deci = scaled.ToString();
        if (deci.Length <= decimalPlace)
            deci = new string('0', decimalPlace - deci.Length) + deci;
        var retval = deci.Insert(deci.Length - decimalPlace, ".");
        // A value below 1 has no integer digits, so this adds one; for example, 0.05 with two
        // places gives "05", then ".05", then "0.05".
        if (Mathf.FloorToInt(value) == 0)
            retval = "0" + retval;

        if (preNeg)
            retval = "-" + retval;

        return retval;
    }
}
