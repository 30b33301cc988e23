/// <summary>
/// Contexts a solar system appears in: own, journey, friend's or random.
/// </summary>
public enum SolarSystemContext {
    MySolarSystem,
    Journey,
    FriendSystem,
    RandomSystem,
}
