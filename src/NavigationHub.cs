/*
 * Holds the current navigation mode and a flag for opening the ship menu from the galaxy map; mode
 * changes notify onGameModeChanged subscribers.
 */
using System;

public class NavigationHub {
    public enum Mode {
        EXPLORE,
        BLACKHOLE,
        CUSTOMIZER,
        MYSOLARSYSTEM
    }

    private Mode gameMode;
    public event Action<Mode> onGameModeChanged;

    public bool ShipMenuFromGalaxyMap {
        get;
        set;
    }

    public Mode GameMode {
        get {
            return gameMode;
        }

        // Fires only on a real change, so setting the current mode again, including the default
        // EXPLORE, raises no event.
        set {
            if (gameMode != value) {
                gameMode = value;
                if (onGameModeChanged != null) {
                    onGameModeChanged(gameMode);
                }
            }
        }
    }
}
