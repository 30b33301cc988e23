using UnityEngine;

/// <summary>
/// A solar system stop: its name, hung off the line by a connector as long as its vertical offset.
/// </summary>
public class SolarSystemEntryUI : JourneyEntryUI
{
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UISprite connector;

	public int VerticalOffset { get; set; }

	public override void Show()
	{
		base.Show();
		SolarSystemData system = Data.Value.solarSystemData.SystemData;
		nameLabel.text = new UnlocalizedStringItem(system == null ? string.Empty : system.Name);
		connector.height = Mathf.Abs(VerticalOffset);
	}
}
