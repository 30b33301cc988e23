/*
 * Pairs one ship upgrade type with its current level, which defaults to 0.
 */
using System;

public class ShipUpgradeData
{
    [JSON.JsonName("typ")]
    public ShipUpgradeType Type;

    [JSON.JsonName("lvl")]
    public int Level;
}
