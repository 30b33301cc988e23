/*
 * Keeps the timer label's object switched off every frame while listening for ship spawns.
 */
using UnityEngine;

public class OrbitTimerUI : MonoBehaviour
{
    [SerializeField]
    private Transform shipAnchor;

    [SerializeField]
    private UILabel timerLabel;

    private UICanvas canvas;

    private void Awake()
    {
        // The handler is removed again in OnDestroy, so it lasts for the object's whole life.
        Hub.Ship.Spawner.onShipSpawned += ShipSpawned;
    }

    private void OnDestroy()
    {
        Hub.Ship.Spawner.onShipSpawned -= ShipSpawned;
    }
    
    private void ShipSpawned()
    {
    }

    private void Update()
    {
        timerLabel.gameObject.SetActive(false);
    }
}
