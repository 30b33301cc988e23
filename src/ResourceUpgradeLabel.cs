/*
 * Shows the cost of the next upgrade for one ship upgrade type. The cost is read when the label is
 * enabled and again after every upgrade button click while it stays enabled.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ResourceUpgradeLabel : MonoBehaviour
{
	[SerializeField]
	ShipUpgradeType upgradeType;

	UILabel label;
	UnlocalizedStringItem stringItem;

	void Awake()
	{
		label = GetComponent<UILabel>();
		stringItem = new UnlocalizedStringItem("0");
	}

	void OnEnable()
	{
		GameEvents.Subscribe<ClickedUpgradeButtonEvent>(ClickedUpgradeButton);
		Refresh();
	}

	void OnDisable()
	{
		GameEvents.Unsubscribe<ClickedUpgradeButtonEvent>(ClickedUpgradeButton);
	}

	void ClickedUpgradeButton(ClickedUpgradeButtonEvent evt)
	{
		Refresh();
	}

	void Refresh()
	{
		// The cost is read fresh on each refresh, so it follows any change the click made.
		int cost = Hub.Ship.Upgrades.GetNextUpgradeCost(upgradeType);
		stringItem.text = cost.ToString();
		label.text = stringItem;
	}
}
