/*
 * Map icon for a journey that, when initialised, writes the journey's reward into its label's
 * reward parameter.
 */
using UnityEngine;

public class JourneyGalaxyMapIcon : GalaxyMapIcon<JourneyData>
{

    #region Serialized variables

    //ui label that displays the journey reward
    [SerializeField]
    protected UILabel rewardLabel;

    [SerializeField]
    protected string rewardParameter = "reward";

    #endregion

    #region Member variables

    private UnlocalizedStringItem rewardValue = new UnlocalizedStringItem(string.Empty, StringItem.Effect.NoEffect);
    #endregion

    #region Overrides

    public override void Initialize(JourneyData data, Transform locator, ScreenMainGalaxyMap map)
    {
        base.Initialize(data, locator, map);
        // Runs after the base call so Data is already set; on a repeat call the base keeps its
        // first locator and map, but Data and the label are still updated.
        SetDetails(data);       
    }

    #endregion
    #region Private functions

    private void SetDetails(JourneyData journey)
    {
        
        rewardValue.text = journey.Reward.ToString();
        rewardLabel.SetParameter(rewardParameter, rewardValue);
    }

    #endregion
}
