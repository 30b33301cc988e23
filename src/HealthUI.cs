/*
 * Draws a "-Low health-" warning label centered on the ship's screen position whenever the active
 * ship reports low health. Nothing is drawn while there is no ship or its object is inactive.
 */
using UnityEngine;

using Swizzle;


public class HealthUI : MonoBehaviour {
    [SerializeField]
    GUIStyle warningStyle;

    void OnGUI () {
        if(Hub.Ship.Instance == null ||
           Hub.Ship.Instance.shipObject == null ||
           Hub.Ship.Instance.shipObject.activeInHierarchy == false) {
            return;
        }

        ShipHealth s = Hub.Ship.Instance.shipHealth;
        ShipPhysics body = Hub.Ship.Instance.shipPhysics;
        
        if(s.lowHealth) {
            Rect rect = new Rect(0, 0, 150, 75);
            Vector2 windowPos = Camera.main.WorldToScreenPoint(body.interpolatedPosition.x0y()).xy();
            // The Y coordinate is flipped because WorldToScreenPoint counts from the bottom of the
            // screen, while GUI rects count from the top.
            Rect pos = rect.SetCenter(new Vector2(windowPos.x, Screen.height - windowPos.y));

            GUI.matrix = Matrix4x4.identity;
            GUIScaler.ScaleGUI(pos.center);
            GUI.Label(pos, "-Low health-", warningStyle);
        }
    }
}
