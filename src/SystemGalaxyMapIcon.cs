/*
 * Map icon for a solar system: initialising stores the data and then calls SetDetails, an empty
 * hook for subclasses, and Owner looks up the owning profile from the data.
 */
using UnityEngine;

public class SystemGalaxyMapIcon : GalaxyMapIcon<BasicSolarSystemData>
{
    #region Properties

    public InterstellarProfile Owner
    {
        get
        {
            return InterstellarProfileManager.GetProfile(Data.OwnerId);
        }
    }

    #endregion

    #region Overrides

    public override void Initialize(BasicSolarSystemData system, Transform locator, ScreenMainGalaxyMap map)
    {
        base.Initialize(system, locator, map);
        SetDetails(system);
    }
    #endregion

    #region Virtual functions

    protected virtual void SetDetails(BasicSolarSystemData system)
    {
    }

    #endregion
}
