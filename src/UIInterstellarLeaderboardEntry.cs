/*
 * Converts a raw game-unit score into kilometres or miles, according to the current unit system,
 * then floors it before passing it to the base entry.
 */
using UnityEngine;
using Units = Localization.MeasurementHelper;

public class UIInterstellarLeaderboardEntry : UILeaderboardEntry 
{
    public override void SetProperties(int rank, string name, int score, Texture2D picture)
    {
        Units.UnitType unit = (InterstellarUnits.CurrentUnitSystem == Units.SystemType.Metric)
            ? Units.UnitType.Kilometers
            : Units.UnitType.Miles;

        float kmScore = InterstellarUnits.DistanceFromGameUnits(score, unit);
        // Flooring drops the fraction, so a converted 12.9 shows as 12.
        base.SetProperties(rank, name, Mathf.FloorToInt(kmScore), picture);
    }
}
