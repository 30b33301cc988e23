/*
 * Reads and sets the ship style stored in the current save. ApplyStyle does nothing for the style
 * already set; otherwise it stores the new one, notifies OnStyleChange and saves the profile.
 */
using System;

public class ShipStyleHub {
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without a null check.
    /// </summary>
    public Action<ShipStyleType> OnStyleChange = delegate { };

    public ShipStyleType CurrentStyle {
        get {
            return InterstellarProfileManager.CurrentSaveGame.GameData.Ship.Style;
        }
    }

    public void ApplyStyle(ShipStyleType type) {
        if (InterstellarProfileManager.CurrentSaveGame.GameData.Ship.Style != type) {
            InterstellarProfileManager.CurrentSaveGame.GameData.Ship.Style = type;

            OnStyleChange(type);
            InterstellarProfileManager.SaveGameData(InterstellarProfileManager.CurrentSaveGame.Profile, null);
        }
    }
}
