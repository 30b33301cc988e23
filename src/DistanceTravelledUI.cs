/*
 * Each frame converts Distance from game units into kilometres or miles, following the current
 * unit system, and sets it as the label's distance parameter.
 */
using UnityEngine;
using System.Globalization;
using Units = Localization.MeasurementHelper;

public class DistanceTravelledUI : MonoBehaviour
{
    const string DISTANCE_PARAMETER = "distance";

    [SerializeField]
    private UILabel distanceLabel;

    private UnlocalizedStringItem distanceValue = new UnlocalizedStringItem(string.Empty, StringItem.Effect.NoEffect);

    public float Distance { get; set; }

    protected void Update()
    {
        Units.SystemType unitSystem = InterstellarUnits.CurrentUnitSystem;

        Units.UnitType unitType = unitSystem == Units.SystemType.Metric ? Units.UnitType.Kilometers : Units.UnitType.Miles;

        float distance = InterstellarUnits.DistanceFromGameUnits(Distance, unitType);

        // N0 rounds to a whole number with group separators, so 12345.6 shows as 12,346 in an
        // English culture.
        distanceValue.text = CultureInfo.CurrentCulture != null ? distance.ToString("N0", CultureInfo.CurrentCulture) : distance.ToString("N0");

        distanceLabel.SetParameter(DISTANCE_PARAMETER, distanceValue);
    }
}
