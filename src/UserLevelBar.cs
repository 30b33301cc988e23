/*
 * Fills the level bar from the saved profile each frame, showing the level one above the stored
 * one.
 */
using UnityEngine;

public class UserLevelBar : LevelBar
{
    protected void Update()
    {
        int currentLevel = InterstellarProfileManager.CurrentSaveGame.Profile.Level;

        Level = currentLevel + 1;
        // InverseLerp clamps, so 150 XP between thresholds of 100 and 200 gives 0.5.
        Progress = Mathf.InverseLerp(GameSettings.GetXPReqForLevel(currentLevel), GameSettings.GetXPReqForLevel(currentLevel + 1), InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience);
        IsMaxLevel = currentLevel >= GameSettings.Maximumlevel;

        base.Update();
    }
}
