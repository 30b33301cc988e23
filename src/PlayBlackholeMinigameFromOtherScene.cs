using UnityEngine;

/// <summary>
/// Starts the black-hole mini-game straight away at the chosen difficulty when play begins outside
/// the 'Main' scene.
/// </summary>
public class PlayBlackholeMinigameFromOtherScene : MonoBehaviour {

    //-------------------------------------------------------------------------------
    //- Play Blackhole Mini-game From Other Scene
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------

    // Check if we are playing from a scene other than the expected 'Main' game scene
    // If so, start up the mini-game.  Useful for debugging the mini-game without
    // having to enter it through the normal blackhole sequence.



    // Serialized References

    [SerializeField] BlackholeGameManager.Difficulty difficluty;





    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------



    // Initialization

    void Start () {
        // The name is compared exactly, so a scene called "main" or "Main2" still starts the
        // mini-game. Any scene other than "Main" begins the game once, when Start runs.
        if (Application.loadedLevelName != "Main") {
            Debug.Log("<Color=Green>Playing from a scene other than the 'Main' scene, so starting 'Debug' blackhole mini-game..</Color>");
            Hub.Game.BlackholeGameManager.BeginGame(difficluty);
        }
    }



}
