using System;
using UnityEngine;

/// <summary>
/// Reads the pointer (first touch, else the left mouse button) and reports taps and holds. A press
/// released within TAP_TIME that moved at most TAP_DISTANCE pixels is a tap, reported at its game
/// position; a longer press is a hold, reported at its screen position every frame. Real time is
/// used, so input still works while game time is frozen.
/// </summary>
public class InputManager : MonoBehaviour
{
    public const float TAP_TIME = 0.25f;
    public const float TAP_DISTANCE = 20f;

    public event Action<Vector2> TapDetected = position => { };
    public event Action<Vector2> ScreenHoldDetected = position => { };

    private float pressTime;
    private Vector2 pressPosition;

    /// <summary>
    /// A finger or the button is down, or a flight key is held.
    /// </summary>
    public bool HasInput
    {
        get { return PointerDown || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.Space); }
    }

    private bool PointerDown
    {
        get { return Input.touchCount > 0 || Input.GetMouseButton(0); }
    }

    private Vector2 ScreenPosition
    {
        get { return Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition; }
    }

    /// <summary>
    /// The game position under the pointer; null while it is up.
    /// </summary>
    public Vector2? GetInputPosition()
    {
        return PointerDown ? GetGamePosition(ScreenPosition) : null;
    }

    /// <summary>
    /// Where the main camera's ray through the screen point meets the game plane (y = 0), as XZ;
    /// null when the ray never reaches the plane.
    /// </summary>
    public static Vector2? GetGamePosition(Vector2 screenPosition)
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return null;
        }
        Ray ray = camera.ScreenPointToRay(screenPosition);
        if (Mathf.Abs(ray.direction.y) < 0.0001f || ray.origin.y / ray.direction.y > 0f)
        {
            return null;
        }
        Vector3 point = ray.GetPoint(-ray.origin.y / ray.direction.y);
        return new Vector2(point.x, point.z);
    }

    /// <summary>
    /// Late in the frame, so what the ship is told outlasts its own Update into the next physics
    /// step.
    /// </summary>
    void LateUpdate()
    {
        if (PointerDown)
        {
            if (pressTime < 0f)
            {
                // A popup shown takes the touches that begin over the game behind it.
                if (!GUINodes.PopupState.PopupActive)
                {
                    pressTime = Time.realtimeSinceStartup;
                    pressPosition = ScreenPosition;
                }
            }
            else if (Time.realtimeSinceStartup - pressTime > TAP_TIME)
            {
                ScreenHoldDetected(ScreenPosition);
            }
        }
        else if (pressTime >= 0f)
        {
            if (Time.realtimeSinceStartup - pressTime <= TAP_TIME && Vector2.Distance(pressPosition, ScreenPosition) <= TAP_DISTANCE)
            {
                Vector2? position = GetGamePosition(pressPosition);
                if (position != null)
                {
                    TapDetected(position.Value);
                }
            }
            pressTime = -1f;
        }
    }

    void OnEnable()
    {
        pressTime = -1f;
    }
}
