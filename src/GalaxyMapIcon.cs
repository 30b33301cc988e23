using UnityEngine;
using Swizzle;

/// <summary>
/// The base class for all galaxy map icons. Derived classes should handle the data object in this class
/// </summary>
public abstract class GalaxyMapIcon<T> : GalaxyMapIconBase
{
    #region Properties

    public T Data { get; private set; }

    #endregion

    #region Functions

    public virtual void Initialize(T data, Transform locator, ScreenMainGalaxyMap map)
    {
        Data = data;
        // Calls the base setup, which runs only once, so a second Initialize changes Data but
        // keeps the first locator and map.
        Initialize(locator, map);
    }

    #endregion
}

/// <summary>
/// The base class for all galaxy map icons. Derived classes should handle the data object in this class
/// </summary>
public abstract class GalaxyMapIconBase : MonoBehaviour
{
    #region Serialized variables

    [SerializeField]
    private GameObject uiRoot;

    [SerializeField]
    private GameObject portraitRoot;

    [SerializeField]
    private SolarSystemContext context;

    #endregion

    #region Member variables

    protected UICanvas canvas;
    private UIPanel details;

    private bool initialized;



    #endregion

    [SerializeField]
    private float minSelectionRadius = 15f;
    [SerializeField]
    private float maxSelectionRadius = 50f;



    public float MinSelectionRadius
    {
        get { return minSelectionRadius; }
    }

    public float MaxSelectionRadius
    {
        get { return maxSelectionRadius; }
    }

    #region Properties

    public ScreenMainGalaxyMap Map { get; private set; }

    public GameObject UiRoot
    {
        get
        {
            return uiRoot;
        }
    }

    public SolarSystemContext Context
    {
        get
        {
            return context;
        }

        protected set
        {
            context = value;
        }
    }

    public Transform Locator
    {
        get;
        protected set;
    }

    #endregion

    #region Internal functions

    protected void Initialize(Transform locator, ScreenMainGalaxyMap map)
    {
        if (initialized)
        {
            return;
        }

        Locator = locator;
        Map = map;
        canvas = gameObject.GetComponentInParents<UICanvas>();
        // Passing true finds the details panel even when it is inactive; SetZoomLevel needs it to
        // be present.
        details = gameObject.GetComponentInChildren<UIPanel>(true);

        initialized = true;
    }

    /// <summary>
    /// Runs in LateUpdate so the camera has already moved this frame before the icon is placed.
    /// </summary>
    protected void LateUpdate()
    {
        UpdateScreenPosition();
    }

    /// <summary>
    /// Updates the position of the icon so that it appears at the correct 2d position on the screen.
    /// </summary>
    private void UpdateScreenPosition()
    {
        //while the 3D object doesn't need to move, the 2d icon part of it needs to move with the camera.
        if (Locator != null)
        {
            var mainCamera = Camera.main;
            var mainCameraTransform = mainCamera.transform;
            var toPos = Locator.position - mainCameraTransform.position;
            // Hides the 2D part when the locator is behind the camera, where WorldToScreenPoint
            // would give a mirrored position.
            bool show = Vector3.Dot(toPos, mainCameraTransform.forward) > 0f;

            if (show != uiRoot.activeSelf)
            {
                uiRoot.SetActive(show);
            }

            var screenPos = Camera.main.WorldToScreenPoint(Locator.position);
            var canvasPos = canvas.ScreenPosToCanvasPos(screenPos);
            uiRoot.transform.position = canvasPos.xy0();
        }
    }
    #endregion

    #region Public functions

    public void SetZoomLevel(float zoomLevel)
    {
        var low = .45f;
        var high = .75f;
        // Zoom at or below 0.45 gives 0, at or above 0.75 gives 1; 0.6 gives 0.5, so details are
        // half faded and the portrait is at 0.85 scale.
        var t = Mathf.InverseLerp(low, high, zoomLevel);

        details.alpha = t;

        if (portraitRoot != null)
        {
            portraitRoot.transform.localScale = Vector3.Lerp(Vector3.one * .70f, Vector3.one, t);
        }
    }

    #endregion
}
