using UnityEngine;

/// <summary>
/// Keeps the ship of the black hole minigame; there is none until that minigame spawns one.
/// </summary>
public class BlackholeShipSpawner : MonoBehaviour
{
    public BlackholeShipHandle ShipInstance { get; private set; }
}

/// <summary>
/// The black hole minigame's ship.
/// </summary>
public class BlackholeShipHandle
{
    public readonly GameObject shipObject;

    public BlackholeShipHandle(GameObject shipObject)
    {
        this.shipObject = shipObject;
    }
}

/// <summary>
/// The path the black hole minigame's ship flies along.
/// </summary>
public class BlackholeGamePath : MonoBehaviour
{
}
