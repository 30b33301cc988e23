using System;
using UnityEngine;

/// <summary>
/// Runs the black hole minigame: the wormhole exit opens once the player has held out for the
/// time the difficulty sets.
/// </summary>
public class BlackholeGameManager : MonoBehaviour
{
    public enum Difficulty
    {
        Easy,
        Medium,
        Hard
    }

    public event Action BlackholeMinigameStarted = () => { };
    public event Action BlackholeMinigameFinished = () => { };
    public event Action BlackholeMinigameFailed = () => { };
    public event Action BlackholeMinigameCancelled = () => { };

    /// <summary>
    /// Seconds until the exit opens, indexed by difficulty.
    /// </summary>
    [SerializeField]
    private float[] exitSpawnSeconds = { 30f, 45f, 60f };

    private bool running;

    public Difficulty CurrentDifficulty { get; private set; }

    public float SpawnExitProgress { get; private set; }

    public bool ExitSpawned { get { return SpawnExitProgress >= 1f; } }

    public void BeginGame(Difficulty difficulty)
    {
        CurrentDifficulty = difficulty;
        RestartGame();
        BlackholeMinigameStarted();
    }

    /// <summary>
    /// Starts the run over in the same minigame, the timer from zero, with no new start announced.
    /// </summary>
    public void RestartGame()
    {
        SpawnExitProgress = 0f;
        running = true;
    }

    /// <summary>
    /// Reaching the open exit finishes the game.
    /// </summary>
    public void FinishGame()
    {
        if (running)
        {
            running = false;
            BlackholeMinigameFinished();
        }
    }

    /// <summary>
    /// Leaving the game before its exit was reached gives it up, also once the exit has opened.
    /// </summary>
    public void StopGame()
    {
        if (running)
        {
            running = false;
            BlackholeMinigameCancelled();
        }
    }

    /// <summary>
    /// The ship was lost before the exit was reached.
    /// </summary>
    public void FailGame()
    {
        if (running)
        {
            running = false;
            BlackholeMinigameFailed();
        }
    }

    private void Update()
    {
        if (running)
        {
            SpawnExitProgress = Mathf.Min(1f, SpawnExitProgress + Time.deltaTime / exitSpawnSeconds[(int)CurrentDifficulty]);
        }
    }
}
