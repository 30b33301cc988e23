/*
 * Holds the solar system, exit, game path and game manager references that a ship component reads.
 * All four are filled together by Initialize and read null until it runs.
 */
using UnityEngine;

public class BlackholeShipDependencies : MonoBehaviour {



    //-------------------------------------------------------------------------------
    //- Blackhole Ship Dependencies
    //-------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------



    // Public Accessors

    public SolarSystemHandle solarSystem        { get; private set; }
    public SystemExit systemExit                { get; private set; }
    public BlackholeGamePath gamePath           { get; private set; }
    public BlackholeGameManager gameManager     { get; private set; }



    // Initialization

    public void Initialize(SolarSystemHandle solarSystem, SystemExit exit, BlackholeGamePath gamePath, BlackholeGameManager gameManager) {

        // Each argument is stored as given, with no null check, so a later Initialize call
        // overwrites all four references.
        this.solarSystem    = solarSystem;
        this.systemExit     = exit;
        this.gamePath       = gamePath;
        this.gameManager    = gameManager;
    }


}
