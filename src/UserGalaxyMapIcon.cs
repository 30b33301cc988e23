using UnityEngine;

/// <summary>
/// A galaxy map icon that represents the user's profile/solar system
/// </summary>
public class UserGalaxyMapIcon : GalaxyMapIcon<BasicSolarSystemData>
{
}
