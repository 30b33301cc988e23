/// <summary>
/// Reads and spends the resource counters of the current save. GetResource maps each ResourceType
/// to its counter and returns 0 for any other type, which PayResource ignores. CanBuyUpgrade
/// compares every cost entry with the current count and fails on the first shortfall; BuyUpgrade
/// pays only when that check passes, so a failed check leaves all counters untouched. Example: with
/// Rock 10 and Metal 3, a cost of Rock 6 plus Metal 4 fails on Metal and nothing is paid. An empty
/// cost array passes and pays nothing. Nothing here saves the changes.
/// </summary>
public class ResourcesHub {
    public int Experience {
      get { return InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience; }
    }


    public int GetResource(ResourceType type) {
        switch (type) {
            case ResourceType.Rock:
                return InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Rock;
            case ResourceType.Metal:
                 return InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Metal;
            case ResourceType.Water:
                return InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Water;
            case ResourceType.Gas:
                return InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Gas;
            case ResourceType.ResearchPoints:
                return InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints;
            default:
                return 0;
        }
    }

    public bool CanBuyUpgrade(SystemBodyCost[] cost) {
        for (var i = 0; i < cost.Length; i++) {
            if (GetResource(cost[i].Resource) < cost[i].ResourceCount) {
                return false;
            }
        }
        return true;
    }

    public void BuyUpgrade(SystemBodyCost[] cost) {
        if (CanBuyUpgrade(cost)) {
            for (var i = 0; i < cost.Length; i++) {
                PayResource(cost[i].Resource, cost[i].ResourceCount);
            }
        }
    }

    private void PayResource(ResourceType type, int amount) {
        switch (type) {
            case ResourceType.Rock:
                InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Rock -= amount;
                break;
            case ResourceType.Metal:
                InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Metal -= amount;
            break;
            case ResourceType.Water:
                InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Water -= amount;
            break;
            case ResourceType.Gas:
                InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Gas -= amount;
            break;
            case ResourceType.ResearchPoints:
                InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints -= amount;
            break;
        }
    }

}
