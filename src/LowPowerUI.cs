/*
 * Keeps a low-power warning on the ship's screen position each late update. The fuel warning is
 * shown while fuel progress is at most ALERT_PERCENTAGE and solar progress is zero or less. The
 * alert sound plays once per low-power spell, because playedAlert is cleared when power recovers.
 */
using UnityEngine;

public class LowPowerUI : MonoBehaviour
{

	private const float ALERT_PERCENTAGE = 0.5f;

	[SerializeField]
	private CargoUI solar;
	[SerializeField]
	private GameObject solarGraphics;
	[SerializeField]
	private CargoUI fuel;
	[SerializeField]
	private GameObject fuelGraphics;

	[SerializeField]
	private GameObject offset;
	[SerializeField]
	private float rightOffset = 0;
	[SerializeField]
	private float leftOffset = 0;
	[SerializeField]
	private float upOffset = 0;
	[SerializeField]
	private float downOffset = 0;

	private bool playedAlert = false;

	private Transform _trans;

	private Transform trans
	{
		get
		{
			if (_trans == null)
				_trans = transform;

			return _trans;
		}
	}

	private UICanvas canvas;

	protected void OnEnable()
	{
		canvas = gameObject.GetComponentInParents<UICanvas>();
	}

	protected void LateUpdate()
	{
		// Without a canvas or a ship object there is nothing to follow, so both warnings are
		// hidden.
		if (canvas == null || Hub.Ship.Instance == null || Hub.Ship.Instance.shipObject == null)
		{
			solarGraphics.SetActive(false);
			fuelGraphics.SetActive(false);
			return;
		}

		// Example: fuel at 0.4 with solar at 0 counts as low power, but fuel at 0.4 with any solar
		// progress above zero does not.
		bool lowPower = fuel.Progress <= ALERT_PERCENTAGE && solar.Progress <= 0;

		if (lowPower)
		{
			solarGraphics.SetActive(false);
			fuelGraphics.SetActive(true);

			if (!playedAlert)
			{
				UnitySingleton<AudioManager>.Instance.Blast(AudioManager.SoundEffectType.ALERT_FUEL);
				playedAlert = true;
			}
		}
		else
		{
			solarGraphics.SetActive(false);
			fuelGraphics.SetActive(false);
			playedAlert = false;
		}

		Transform shipTransform = Hub.Ship.Instance.shipObject.transform;

		Vector3 screenPosition = Camera.main.WorldToScreenPoint(shipTransform.position);

		Vector2 canvasPosition = canvas.ScreenPosToCanvasPos(screenPosition);

		trans.position = canvasPosition.xy0();
	}
}
