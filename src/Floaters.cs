/*
 * Shows text that floats up from a world point. ShowFloater projects the point to GUI coordinates
 * and queues a Floater on the instance registered in Awake. OnGUI draws each Floater with a
 * one-pixel black shadow and drops it once it expires.
 */
using UnityEngine;
using System.Collections.Generic;
using Swizzle;

public class Floaters : MonoBehaviour
{
	private static Floaters instance;
    private List<Floater> floaters = new List<Floater>();

    [SerializeField]
    private GUIStyle style;

    void Awake()
    {
        instance = this;
    }

    private class Floater
    {
        const float FLOATER_TIME = 3;
        const float Y_MOVEMENT = 80;
        public readonly string text;

        public readonly float startTime;

        Vector2 beginLocation;
        Color beginColor;
        public Floater(Vector2 location, Color color, string text)
        {
            this.text = text;
            beginLocation = location;
            beginColor = color;

            // Uses real time, so floaters keep moving when the time scale is changed or set to
            // zero.
            startTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Over 3 seconds the text rises 80 pixels and its alpha falls linearly; at 1.5 s it is 40
        /// pixels up at half alpha.
        /// </summary>
        public float progress { get { return Mathf.Clamp01((Time.realtimeSinceStartup - startTime)/FLOATER_TIME);}}
        public bool expired { get { return progress >= 1;} }
        public Vector2 location{get{return new Vector2(beginLocation.x, beginLocation.y - Y_MOVEMENT * progress);}}
        public Color color {get {return new Color(beginColor.r, beginColor.g, beginColor.b, beginColor.a * (1-progress));}}
    }

	public static void ShowFloater(Vector3 worldPosition, string text, Color color)
	{
        // Calls made before any Floaters component has woken are dropped.
        if (instance == null)
            return;
        var screenCoords = Camera.main.WorldToScreenPoint(worldPosition).xy();
        // The y value is flipped because GUI coordinates start at the top of the screen.
        instance.floaters.Add(new Floater(new Vector2(screenCoords.x, Screen.height - screenCoords.y), color, text));
	}

	void OnGUI()
	{
        // Iterates backwards so that RemoveAt does not skip the next entry.
        for (int i=floaters.Count-1; i>=0; i--)
        {
            var fl = floaters[i];
            if (fl.expired)
            {
                floaters.RemoveAt(i);
                continue;
            }
            var pos = fl.location;
            GUIScaler.ScaleGUI(pos);
            GUI.color = new Color(0,0,0, fl.color.a);
            GUI.Label(new Rect(0, 0, 100, 25).SetCenter(pos+new Vector2(1,1)), fl.text, style);
            GUI.color = fl.color;
            GUI.Label(new Rect(0, 0, 100, 25).SetCenter(pos), fl.text, style);

            GUI.matrix = Matrix4x4.identity;
        }
        GUI.color = Color.white;
	}
}
