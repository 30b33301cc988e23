/// <summary>
/// Pairs a mutable integer id with a bought flag, which defaults to false when the constructor
/// omits it.
/// </summary>
public class ClickedUpgradeButtonEvent
{
	public int Id;
	public bool Bought;

	public ClickedUpgradeButtonEvent(int id, bool bought = false)
	{
		Id = id;
		Bought = bought;
	}
}
