/// <summary>
/// Spawners are found by tag on first use and kept while they live; the upgrade and style hubs
/// are created once with the ShipHub.
/// </summary>
public class ShipHub {
    private ShipSpawner spawner;
    private BlackholeShipSpawner blackholeShipSpawner;

    public ShipUpgradesHub Upgrades;
    public ShipStyleHub Style;
    public Objectives Objectives;

    public ShipHub() {
        Upgrades = new ShipUpgradesHub();
        Style = new ShipStyleHub();
        Objectives = new Objectives();
    }

    public ShipSpawner Spawner {
        get {
            return spawner != null ? spawner : (spawner = Hierarchy.GetComponentWithTag<ShipSpawner>());
        }
    }

    public BlackholeShipSpawner BlackholeShipSpawner {
        get {
            return blackholeShipSpawner != null ? blackholeShipSpawner : (blackholeShipSpawner = Hierarchy.GetComponentWithTag<BlackholeShipSpawner>());
        }
    }

    public ShipHandle Instance {
        get {
            return Spawner.ShipInstance;
        }
    }
    public BlackholeShipHandle BlackholeShipInstance {
        get {
            // Returns null when there is no black hole spawner; Instance above has no such guard.
            return BlackholeShipSpawner == null ? null : BlackholeShipSpawner.ShipInstance;
        }
    }
}
