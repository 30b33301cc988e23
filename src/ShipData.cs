/*
 * Holds the ship's style and per-upgrade levels. Construction fills Upgrades with one entry for
 * each ShipUpgradeType value, each starting at level 0.
 */
using System;

public class ShipData
{
    [JSON.JsonName("upg")]
    public ShipUpgradeData[] Upgrades;

    [JSON.JsonName("sty")]
    public ShipStyleType Style;

    public ShipData()
    {
        Upgrades = CreateDefaultUpgrades();
    }

    private static ShipUpgradeData[] CreateDefaultUpgrades()
    {
        Type enumType = typeof(ShipUpgradeType);
        Array enumValues = Enum.GetValues(enumType);
        var shipUpgradeDataCollection = new ShipUpgradeData[enumValues.Length];
        for(int i = 0; i < enumValues.Length; ++i)
        {
            // Enum.ToObject turns each value from GetValues back into a ShipUpgradeType, keeping
            // the order GetValues returns.
            shipUpgradeDataCollection[i] = new ShipUpgradeData { Type = (ShipUpgradeType)Enum.ToObject(enumType, enumValues.GetValue(i)) };
        }
        return shipUpgradeDataCollection;
    }
}
