/*
 * Flashes a health bar above the ship for SHOW_DURATION seconds after each hit. OnShipSpawned
 * hides the bar and subscribes to the new ship's damage event. Each hit restarts DoShow, which
 * shows the graphics, blinks the indicator and then hides them. LateUpdate places the bar at the
 * ship's screen position and fills it from the ship's health. It hides everything while the bar is
 * not visible or while there is no canvas or ship object.
 */
using UnityEngine;
using System.Collections;

public class LowHealthUI : MonoBehaviour
{
    private const float SHOW_DURATION = 2.75f;

    [SerializeField]
    private GameObject graphics;

    [SerializeField]
    private GameObject indicator;

    [SerializeField]
    private UISlider slider;

    private Transform _trans;

    private Transform trans
    {
        get
        {
            if(_trans == null)
                _trans = transform;

            return _trans;
        }
    }

    private UICanvas canvas;
    private bool visible = false;

    protected void Awake()
    {
        canvas = gameObject.GetComponentInParents<UICanvas>();
        Hub.Ship.Spawner.onShipSpawned += OnShipSpawned;
    }

    protected void OnDestroy()
    {
        Hub.Ship.Spawner.onShipSpawned -= OnShipSpawned;
        if(Hub.Ship.Instance != null)
            Hub.Ship.Instance.shipHealth.ShipTakeDamage -= OnShipTakeDamage;
    }

    protected void LateUpdate()
    {
        if(!visible || canvas == null || Hub.Ship.Instance == null || Hub.Ship.Instance.shipObject == null)
        {
            graphics.SetActive(false);
            return;
        }

        slider.value = Hub.Ship.Instance.shipHealth.Progress;

        Transform shipTransform = Hub.Ship.Instance.shipObject.transform;

        Vector3 screenPosition = Camera.main.WorldToScreenPoint(shipTransform.position);

        Vector2 canvasPosition = canvas.ScreenPosToCanvasPos(screenPosition);

        trans.position = canvasPosition.xy0();
    }

    private void OnShipSpawned()
    {
        Hide();

        Hub.Ship.Instance.shipHealth.ShipTakeDamage += OnShipTakeDamage;
    }

	protected void Update()
	{
		if(Input.GetKeyDown(KeyCode.Alpha0))
		{
			Show();
		}
	}

    private void OnShipTakeDamage()
    {
        Show();
    }

    private void Show()
    {
        // Restarting means a new hit extends the display to a full 2.75 s rather than running two
        // timers side by side.
        StopCoroutine("DoShow");
        StartCoroutine("DoShow");
    }

    private void Hide()
    {
        StopCoroutine("DoShow");
        graphics.SetActive(false);
        visible = false;
    }

    private IEnumerator DoShow()
    {
        Timer t = new Timer(SHOW_DURATION, true);
        graphics.SetActive(true);
        visible = true;

        while(t)
        {
            // Blinks twice a second, on for the first 0.25 s of each 0.5 s. For example, it is on
            // at 1.1 s and off at 1.3 s.
            indicator.SetActive(t.time % 0.5f < 0.25f);
            yield return null;
        }

        Hide();
    }
}
