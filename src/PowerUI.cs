/*
 * Draws a pulsing power warning centered on the ship's screen position when its power falls below
 * 20%. The ship is read from the inspector-assigned spawner and projected with the assigned
 * camera. Update pulses the text color of a private copy of the warning style each frame, and
 * OnGUI draws with that copy.
 */
using UnityEngine;

using Swizzle;

using Math = P31RestKit.Math;

public class PowerUI : MonoBehaviour {
    [SerializeField]
    ShipSpawner shipSpawner;

    [SerializeField]
    GUIStyle warningStyle;
    [SerializeField]
    Camera gameCamera;

	// Use this for initialization
	void Start () {
        // Make sure theres no messing about of theses guistyles, should be scriptable objects instead!
        warningStyle = new GUIStyle(warningStyle);
    }
	
	// Update is called once per frame
	void Update () {
        //Pulse
        warningStyle.normal.textColor = Color.Lerp(Color.red, Color.white, Mathf.PingPong(Time.time * 5, 1));
    }

    void OnGUI() {
        if(Hub.Ship.Instance == null ||
           Hub.Ship.Instance.shipObject == null ||
           Hub.Ship.Instance.shipObject.activeInHierarchy == false) {
            return;
        }
        
        ShipPhysics body = shipSpawner.ShipInstance.shipPhysics;
        ShipPower power = shipSpawner.ShipInstance.shipPower;
        
        if(power != null) {
            if(power.PowerProgress < 0.2f) {
                Rect rect = new Rect(0, 0, 150, 75);
                Vector2 windowPos = gameCamera.WorldToScreenPoint(body.interpolatedPosition.x0y()).xy();
                // The Y coordinate is flipped because GUI rects count from the top of the screen.
                Rect pos = rect.SetCenter(new Vector2(windowPos.x, Screen.height - windowPos.y));

                GUI.matrix = Matrix4x4.identity;
                GUIScaler.ScaleGUI(pos.center);
                // When OutOfPower is set, the text reads "-Out of power!-". Otherwise it shows the
                // percentage rounded to the nearest whole number, so a PowerProgress of 0.137
                // displays "-Power 14 %-".
                GUI.Label(pos,
                          power.OutOfPower ? "-Out of power!-" : string.Format("-Power {0} %-", Mathf.RoundToInt(power.PowerProgress * 100)),
                          warningStyle);
            }
        }
    }
}
