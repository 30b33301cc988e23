using System;
using UnityEngine;

/// <summary>
/// Reports pinch gestures: each frame two fingers are down after the first, the change of the
/// distance between them in pixels (positive when they spread apart).
/// </summary>
public class ZoomEvents : MonoBehaviour
{
    public event Action<float> Zoomed = delta => { };

    private float lastDistance = -1f;

    void Update()
    {
        if (Input.touchCount < 2)
        {
            lastDistance = -1f;
            return;
        }
        float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
        if (lastDistance >= 0f)
        {
            Zoomed(distance - lastDistance);
        }
        lastDistance = distance;
    }
}
