/*
 * Tracks ship upgrade levels stored in the current save against the level tables from
 * ShipUpgradeLibrary, where Levels[0] is the starting level and the last index is the cap. Buying
 * checks the cap and research points, raises the level, pays, notifies OnUpgradeChange and saves
 * the profile. The value and cost queries read the table at the current or next level, and the two
 * totals sum levels or caps over every ShipUpgradeType.
 */
using System;
using System.Linq;

public class ShipUpgradesHub {
    /// <summary>
    /// Starts as an empty delegate, so BuyUpgrade can invoke it without a null check.
    /// </summary>
    public event Action<ShipUpgradeType> OnUpgradeChange = delegate { };

    public bool CanUpgrade(ShipUpgradeType type) {
        if (IsAtLevelCap(type)) {
            return false;
        }

        var upgradeData = GetUpgradeData(type);
        var upgradeCategory = ShipUpgradeLibrary.GetUpgradeByType(type);
        // The cap check above keeps level + 1 inside the table. Example: at level 1 with 50
        // research points and a Levels[2].Cost of 40, this returns true.
        return InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints >= upgradeCategory.Levels[upgradeData.Level + 1].Cost;
    }

    public void BuyUpgrade(ShipUpgradeType type) {
        if (CanUpgrade(type)) {
            var upgradeData = GetUpgradeData(type);
            var upgradeCategory = ShipUpgradeLibrary.GetUpgradeByType(type);
            upgradeData.Level += 1;
            // The level was already raised, so Levels[Level] is the same entry whose cost
            // CanUpgrade checked: going from level 1 to 2 pays Levels[2].Cost.
            InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints -= upgradeCategory.Levels[upgradeData.Level].Cost;

            OnUpgradeChange(upgradeCategory.Type);

            InterstellarProfileManager.SaveGameData(InterstellarProfileManager.CurrentSaveGame.Profile, null);
        }
    }

    public int GetCurrentLevel(ShipUpgradeType type) {
        var upgradeData = GetUpgradeData(type);
        return upgradeData.Level;
    }

    public int GetLevelCap(ShipUpgradeType type) {
        var upgradeCategory = ShipUpgradeLibrary.GetUpgradeByType(type);
        // A four-entry table gives cap 3, so there are three purchasable steps above the starting
        // level.
        return upgradeCategory.Levels.Length - 1;
    }

    public bool IsAtLevelCap(ShipUpgradeType type) {
        return GetCurrentLevel(type) >= GetLevelCap(type);
    }

    public float GetCurrentValue(ShipUpgradeType type) {
        var upgradeData = GetUpgradeData(type);
        var upgradeCategory = ShipUpgradeLibrary.GetUpgradeByType(type);
        return upgradeCategory.Levels[upgradeData.Level].Value;
    }

    public float GetNextValue(ShipUpgradeType type) {
        var upgradeData = GetUpgradeData(type);
        var upgradeCategory = ShipUpgradeLibrary.GetUpgradeByType(type);
        var upgradeCap = GetLevelCap(type);

        var nextLevel = upgradeData.Level + 1;
        // Clamping to the cap makes the next value equal the current one once the cap is reached,
        // and keeps the index inside the table.
        return upgradeCategory.Levels[UnityEngine.Mathf.Min(upgradeCap, nextLevel)].Value;
    }

    public float GetFinalValue(ShipUpgradeType type) {
        var upgradeCategory = ShipUpgradeLibrary.GetUpgradeByType(type);
        return upgradeCategory.Levels[upgradeCategory.Levels.Length - 1].Value;
    }

    public float GetValueProgress(ShipUpgradeType type, bool nextValue) {
        var upgradeCategory = ShipUpgradeLibrary.GetUpgradeByType(type);
        var initialVallues = upgradeCategory.Levels[0].Value;
        var currentValue = nextValue ? GetNextValue(type) : GetCurrentValue(type);
        // Gives the fraction of the way from the first table value to the last. With values 10, 20
        // and 40 at level 1, the current value gives (20 - 10) / 30 ≈ 0.33 and the next gives 1.
        var progress = (currentValue - initialVallues) / (Hub.Ship.Upgrades.GetFinalValue(type) - initialVallues);
        return progress;
    }

    public int GetNextUpgradeCost(ShipUpgradeType type) {
        var upgradeData = GetUpgradeData(type);
        var upgradeCategory = ShipUpgradeLibrary.GetUpgradeByType(type);
        var upgradeCap = GetLevelCap(type);

        var nextLevel = upgradeData.Level + 1;
        return upgradeCategory.Levels[UnityEngine.Mathf.Min(upgradeCap, nextLevel)].Cost;
    }

    public int CurrentUpgradeAmount() {
        var result = 0;
        var categories = (ShipUpgradeType[])Enum.GetValues(typeof(ShipUpgradeType));

        for (var i = 0; i < categories.Length; i++) {
            result += GetCurrentLevel(categories[i]);
        }
        return result;
    }

    public int GetMaxUpgradeAmount() {
        var result = 0;
        var categories = (ShipUpgradeType[])Enum.GetValues(typeof(ShipUpgradeType));

        for (var i = 0; i < categories.Length; i++) {
            result += GetLevelCap(categories[i]);
        }
        return result;
    }

    public ShipUpgradeData GetUpgradeData(ShipUpgradeType type) {
        var shipUpgrades = InterstellarProfileManager.CurrentSaveGame.GameData.Ship.Upgrades;
        for (var i = 0; i < shipUpgrades.Length; i++) {
            // Returns null when the save has no entry for the type; the other members read Level
            // from the result directly, so each type they query needs an entry.
            if (shipUpgrades[i].Type.Equals(type)) {
                return shipUpgrades[i];
            }
        }
        return null;
    }
}
