using System;
using System.Collections.Generic;
using UnityEngine;
using SLinq;

/// <summary>
/// The game managers, found by tag on first use and kept while they live, the game's pause and the tutorials
/// the player has completed (kept in the save game).
/// </summary>
public class GameHub {
    private GameManager gameManager;
    private BlackholeGameManager blackholeGameManager;

    public event Action<string> onTutorialPartCompleted = id => { };

    public GameManager GameManager {
        get {
            if (gameManager == null) {
                gameManager = Hierarchy.GetComponentWithTag<GameManager>();
            }
            return gameManager;
        }
    }

    public BlackholeGameManager BlackholeGameManager {
        get {
            if (blackholeGameManager == null) {
                blackholeGameManager = Hierarchy.GetComponentWithTag<BlackholeGameManager>();
            }
            return blackholeGameManager;
        }
    }

    public void InstantiateGame(BasicSolarSystemData solarSystem, GameManager.Mode mode) {
        GameManager.InstantiateGame(solarSystem, mode);
    }

    /// <summary>
    /// Leaves the game inert under the screens over it: the ship is hidden, which stops its input and
    /// flight time, while time runs on for those screens.
    /// </summary>
    public void PauseGame() {
        Hub.Ship.Spawner.HideShip();
    }

    /// <summary>
    /// Shows the hidden ship again.
    /// </summary>
    public void ResumeGame() {
        ShipHandle ship = Hub.Ship.Spawner.ShipInstance;
        if (ship != null && ship.shipObject != null && !ship.shipObject.activeSelf) {
            Hub.Ship.Spawner.EnableShip();
        }
    }

    public bool IsTutorialCompleted(string id) {
        return InterstellarProfileManager.CurrentSaveGame.GameData.TutorialsCompleted.Contains(id);
    }

    public bool AllTutorialsCompleted {
        get {
            return TutorialLibrary.Tutorials.All(t => IsTutorialCompleted(t.Id));
        }
    }

    /// <summary>
    /// Records the tutorial once, saves and announces it.
    /// </summary>
    public void CompletedTutorial(string id) {
        if (!IsTutorialCompleted(id)) {
            GameData gameData = InterstellarProfileManager.CurrentSaveGame.GameData;
            List<string> completed = new List<string>(gameData.TutorialsCompleted);
            completed.Add(id);
            gameData.TutorialsCompleted = completed.ToArray();
            InterstellarProfileManager.SaveGameData(InterstellarProfileManager.CurrentSaveGame.Profile, null);
            onTutorialPartCompleted(id);
        }
    }

    /// <summary>
    /// The patches the player has earned.
    /// </summary>
    public PatchUnlockable[] NewPatches {
        get {
            return PatchesLibrary.Patches.Where(p => !p.IsLocked()).ToArray();
        }
    }

    public void CompleteAllTutorial() {
        foreach (TutorialAsset tutorial in TutorialLibrary.Tutorials) {
            CompletedTutorial(tutorial.Id);
        }
    }
}
