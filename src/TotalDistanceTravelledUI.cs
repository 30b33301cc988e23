/*
 * Feeds the saved game's total distance travelled into the base distance display each frame.
 */
using UnityEngine;

public class TotalDistanceTravelledUI : DistanceTravelledUI
{
    protected void Update()
    {
        Distance = InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled;
        base.Update();
    }
}
