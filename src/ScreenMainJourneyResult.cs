/*
 * Fills the journey result screen from JourneyManager when enabled. Research points go into the
 * reward label under rewardParameter, local and earth time go into their labels, and the patch is
 * refreshed.
 */
using UnityEngine;

public class ScreenMainJourneyResult : ScreenInterstellar
{
	[SerializeField]
	private JourneyResultPatchUI patch;

	[SerializeField]
	private UILabel researchpointsLabel;

	[SerializeField]
	private TimePassedLabel localTimeLabel;

	[SerializeField]
	private TimePassedLabel earthTimeLabel;

	[SerializeField]
	private string rewardParameter;

	[SerializeField]
	private string distanceParamter;

	protected override void OnEnable()
	{
		base.OnEnable();
		int researchPoints = JourneyManager.ResearchPoints;
		UnlocalizedStringItem parameter = new UnlocalizedStringItem(researchPoints.ToString());
		researchpointsLabel.SetParameter(rewardParameter, parameter);
		localTimeLabel.UpdateTimepan(JourneyManager.LocalTime);
		earthTimeLabel.UpdateTimepan(JourneyManager.EarthTime);
		patch.Refresh();
	}
}
