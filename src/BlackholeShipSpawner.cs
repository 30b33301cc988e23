using UnityEngine;

/// <summary>
/// Sets up the black hole minigame when it starts: the black hole's system, the flight's ship
/// launched from the start of the game path and, once the manager opens it, the exit at the path's
/// end. Reaching the exit finishes the game; losing the ship fails it and the game starts over.
/// </summary>
public class BlackholeShipSpawner : MonoBehaviour
{
    [SerializeField] private TextAsset blackholeSystem;
    [SerializeField] private BlackholeGamePath gamePath;
    [SerializeField] private float shipStartSpeed = 10f;
    [SerializeField] private float restartDelay = 2f;

    private BlackholeGameManager gameManager;

    public BlackholeShipHandle ShipInstance { get; private set; }

    private void Start()
    {
        gameManager = Hub.Game.BlackholeGameManager;
        gameManager.BlackholeMinigameStarted += SpawnShip;
        gameManager.BlackholeMinigameFinished += EndGame;
        gameManager.BlackholeMinigameCancelled += EndGame;
        gameManager.BlackholeMinigameFailed += OnFailed;
    }

    private void SpawnShip()
    {
        CancelInvoke("Restart");
        Hub.SolarSystem.ExitSpawner.DestroyExit();
        Hub.SolarSystem.Spawner.SpawnSolarSystem(JSON.ToObject<SolarSystemData>(blackholeSystem.text));
        Hub.Ship.Spawner.PickSpawnPoint(gamePath.StartPoint);
        Hub.Ship.Spawner.SpawnShip(GameManager.Mode.Normal, shipStartSpeed);
        ShipInstance = new BlackholeShipHandle(Hub.Ship.Instance.shipObject);
        Hub.Game.ResumeGame();
    }

    private void EndGame()
    {
        CancelInvoke("Restart");
        ShipInstance = null;
        Hub.SolarSystem.ExitSpawner.DestroyExit();
        Hub.Ship.Spawner.DestroyShip();
        Hub.Game.PauseGame();
    }

    private void OnFailed()
    {
        ShipInstance = null;
        Hub.SolarSystem.ExitSpawner.DestroyExit();
        Invoke("Restart", restartDelay);
    }

    private void Restart()
    {
        gameManager.RestartGame();
        SpawnShip();
    }

    /// <summary>
    /// A ship that crashed into the black hole or was lost out of bounds is gone; the exit is
    /// spawned once the manager has opened it.
    /// </summary>
    private void Update()
    {
        if (ShipInstance == null)
        {
            return;
        }
        if (ShipInstance.shipObject == null)
        {
            gameManager.FailGame();
        }
        else if (gameManager.ExitSpawned && Hub.SolarSystem.ExitSpawner.SystemExitInstance == null)
        {
            Hub.SolarSystem.ExitSpawner.SpawnExit(gamePath.EndPoint);
            Hub.SolarSystem.ExitSpawner.SystemExitInstance.onExitActivated += gameManager.FinishGame;
        }
    }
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
/// The way through the black hole minigame: the ship enters at its start point and leaves through
/// the exit that opens at its end point.
/// </summary>
public class BlackholeGamePath : MonoBehaviour
{
    [SerializeField] private Transform startPoint;
    [SerializeField] private Transform endPoint;

    public Transform StartPoint { get { return startPoint; } }
    public Transform EndPoint { get { return endPoint; } }
}
