/*
 * Solar system map icon that, once set up, shows the system's name through its label parameter and
 * the owning profile's user picture.
 */
using UnityEngine;

public class FriendGalaxyMapIcon : SystemGalaxyMapIcon
{
    #region Serialized variables

    //ui label that displays the system/player name
    [SerializeField]
    protected UILabel nameLabel;

    [SerializeField]
    protected UITexture profilePicture;

    [SerializeField]
    protected string nameParameter = "name";

    #endregion

    #region Member variables

    private UnlocalizedStringItem nameValue = new UnlocalizedStringItem(string.Empty, StringItem.Effect.NoEffect);

    #endregion

    #region Overrides

    protected override void SetDetails(BasicSolarSystemData system)
    {
        base.SetDetails(system);

        // Owner reads Data, which base Initialize sets before SetDetails runs; the getter looks
        // the profile up on every read, so it is read once here.
        var owner = Owner;
        nameValue.text = system.SystemData.Name;
        nameLabel.SetParameter(nameParameter, nameValue);
        profilePicture.mainTexture = owner.User.picture;
    }

    #endregion
}
