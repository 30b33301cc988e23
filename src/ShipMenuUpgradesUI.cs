/*
 * Fills the ship menu's upgrades tab: two tiles show randomly chosen upgrade categories the ship
 * can currently upgrade, with their next level and icon. When none can be upgraded, the
 * description shows either the research points still needed for the cheapest next upgrade or a
 * fully upgraded message. Categories come from ShipUpgradeLibrary.Unlockables; level, cost and
 * upgrade checks come from Hub.Ship.Upgrades.
 */
using System;

using SLinq;

using UnityEngine;

public class ShipMenuUpgradesUI : MonoBehaviour
{
	[SerializeField] private UIAtlas spriteAtlas;

    [SerializeField] private UILabel      upgradesLabel1;
    [SerializeField] private UILabel      upgradesLabel2;
    [SerializeField] private UISprite     upgradesTexture1;
    [SerializeField] private UISprite     upgradesTexture2;
    [SerializeField] private GameObject   graphicsTile1;
    [SerializeField] private GameObject   graphicsTile2;

    [SerializeField] private string       upgradeLevelLocalizationParameter;
    
    [SerializeField] private UILabel upgradesDescription;
    [SerializeField] private string  pointsToUpgradeParameter;
    [SerializeField] private SerializedString canUpgradeDescription;
    [SerializeField] private SerializedString rpLeftToUpgradeDescription;
    [SerializeField] private SerializedString fullyUpgradedDescription;
    
    /// <summary>
    /// True only when every unlockable category is at its level cap, and also when there are none.
    /// </summary>
    private bool IsFullyUpgraded
    {
        get { 
            var upgradesCategories = ShipUpgradeLibrary.Unlockables.ToArray();
            foreach(var category in upgradesCategories) {
                if(!Hub.Ship.Upgrades.IsAtLevelCap(category.Type)) {
                    return false;
                }
            }
            return true;
        }
    }

    public void Refresh()
    {
        ShipUpgradeType? type1 = GetRandomAvailableUpgradeType(null);
        // Excluding the first result keeps the two tiles different; if the first search finds
        // nothing, the second finds nothing too.
        ShipUpgradeType? type2 = GetRandomAvailableUpgradeType(type1);

        // Both tiles are switched on together; RefreshUpgradeTile then hides the one whose type is
        // null.
        bool activateTab = type1 != null || type2 != null;
        graphicsTile1.gameObject.SetActive(activateTab);
        graphicsTile2.gameObject.SetActive(activateTab);

        if(activateTab) {
            RefreshUpgradeTile(graphicsTile1, upgradesLabel1, upgradesTexture1, type1);
            RefreshUpgradeTile(graphicsTile2, upgradesLabel2, upgradesTexture2, type2);
            upgradesDescription.text = canUpgradeDescription;
        } else if(!IsFullyUpgraded) {
            upgradesDescription.text = rpLeftToUpgradeDescription;
            // E.g. a cheapest cost of 300 with 120 research points shows 180.
            int pointsLeft = GetCheapestUpgradeCost() - InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints;
            upgradesDescription.SetParameter(pointsToUpgradeParameter, new UnlocalizedStringItem("" + pointsLeft, StringItem.Effect.NoEffect));
        } else {
            upgradesDescription.text = fullyUpgradedDescription;
        }
    }

    private void RefreshUpgradeTile(GameObject graphics, UILabel label, UISprite sprite, ShipUpgradeType? type)
    {
        if(type != null) {
            int level = Hub.Ship.Upgrades.GetCurrentLevel(type.Value) + 2; // +1 because list is 0-indexed, +1 again cause we want next
            label.SetParameter(upgradeLevelLocalizationParameter, new UnlocalizedStringItem(level.ToString(), StringItem.Effect.NoEffect));
            string spriteName = ShipUpgradeLibrary.GetUpgradeByType(type.Value).SpriteName;
            UISpriteData data = spriteAtlas.GetSprite(spriteName);
            sprite.spriteName = spriteName;
            // Tiles show the atlas sprite at half size, e.g. 128x64 becomes 64x32.
            sprite.width = data.width / 2;
            sprite.height = data.height / 2;
            graphics.SetActive(true);
        } else {
            graphics.SetActive(false);
        }
    }

    private ShipUpgradeType? GetRandomAvailableUpgradeType(ShipUpgradeType? ignoreType)
    {
        var upgradesCategories = ShipUpgradeLibrary.Unlockables.ToArray();
        int len = upgradesCategories.Length;
        // The random start rotates the scan so any category can be picked first: with 4 categories
        // and start 2 the order is 2, 3, 0, 1. With no categories the loop is skipped and null is
        // returned.
        int start = UnityEngine.Random.Range(0, len);
        for(int n = 0; n < len; n++) {
            int i = (n + start) % len;
            ShipUpgradeType type = upgradesCategories[i].Type;
            if(ignoreType != null && type == ignoreType) {
                continue;
            }
            if(Hub.Ship.Upgrades.CanUpgrade(type)) {
                return type;
            }
        }
        return null;
    }

    private int GetCheapestUpgradeCost()
    {
        var upgradesCategories = ShipUpgradeLibrary.Unlockables.ToArray();
        // Stays int.MaxValue when there are no categories.
        int min = int.MaxValue;
        foreach(var category in upgradesCategories) {
            int next = Hub.Ship.Upgrades.GetNextUpgradeCost(category.Type);
            if(next < min) {
                min = next;
            }
        }
        return min;
    }
}
