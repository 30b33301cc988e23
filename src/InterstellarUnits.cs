/*
 * Converts game distances to real-world units and reports which unit system the metric setting
 * selects.
 */
using UnityEngine;

using Units = Localization.MeasurementHelper;

public static class InterstellarUnits
{
	public const float GAME_UNIT_SIZE = 10000f;

    private const Units.UnitType MEASURED_UNIT_TYPE = Units.UnitType.AstronomicalUnits;

    static Localization.Bool metricSetting = new Localization.Bool("settings", "use_metric_system", false);
    public static Units.SystemType CurrentUnitSystem { get { return metricSetting.Value ? Units.SystemType.Metric : Units.SystemType.Imperial; } }

    public static float DistanceFromGameUnits(float value, Units.UnitType type)
    {
        // One game unit counts as 10,000 metres, so 2.5 becomes 25,000 metres before conversion to
        // type.
        return Units.Convert(value * GAME_UNIT_SIZE, Units.UnitType.METERS, type);
    }
}
