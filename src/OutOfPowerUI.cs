/*
 * Shows the out-of-power graphics each frame, but only while a ship object exists and its power
 * reports being out.
 */
using UnityEngine;

public class OutOfPowerUI : MonoBehaviour
{
    [SerializeField]
    private GameObject graphics;

    private void Awake()
    {
        graphics.SetActive(false);
    }

    private void Update()
    {
        graphics.SetActive(Hub.Ship.Instance != null && Hub.Ship.Instance.shipObject != null && Hub.Ship.Instance.shipPower.OutOfPower);
    }
}
