/*
 * Toggles the flight camera's overview mode on press. The zoom-in icon shows while overview mode
 * is on and the zoom-out icon otherwise. Update refreshes the icons when the mode changes
 * elsewhere, comparing against prevState. Nothing happens while the current camera behaviour is
 * not a FlightCameraBehaviour.
 */
using UnityEngine;

public class ZoomButton : MonoBehaviour
{
    [SerializeField]
    private UIButton button;
    [SerializeField]
    private GameObject zoomOutIcon;
    [SerializeField]
    private GameObject zoomInIcon;

    /// <summary>
    /// Overview mode the icons last showed, recorded by UpdateIcon.
    /// </summary>
    private bool prevState = false;

    private FlightCameraBehaviour FlightCam
    {
        get { return Hub.Camera.GameLayer.currentBehaviour as FlightCameraBehaviour; }
    }

    // Use this for initialization
    void Start()
    {
        button.onPressed += OnPressed;
    }

    void OnEnable()
    {
        UpdateIcon();
    }

    void Update()
    {
        if (FlightCam != null && prevState != FlightCam.OverviewMode)
        {
            UpdateIcon();
        }
    }

    void OnPressed(bool pressed)
    {
        // Only the press acts, not the release.
        if (pressed)
        {
            if (FlightCam != null)
            {
                FlightCam.OverviewMode = !FlightCam.OverviewMode;
            }
            UpdateIcon();
        }
    }

    void UpdateIcon()
    {
        if (FlightCam == null)
            return;
        
        zoomInIcon.SetActive(FlightCam.OverviewMode);
        zoomOutIcon.SetActive(!FlightCam.OverviewMode);

        prevState = FlightCam.OverviewMode;
    }
}
