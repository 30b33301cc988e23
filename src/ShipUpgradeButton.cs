/*
 * Drives one upgrade button. A click toggles its detail panel using the show and hide sequences.
 * Refresh updates the cost and level labels and chooses which element groups are active. Buttons
 * coordinate through ClickedUpgradeButtonEvent: opening one broadcasts its instance ID so other
 * open buttons hide, and a purchase broadcasts a bought flag that makes every subscribed button
 * refresh. Once its upgrade reaches the level cap, the component hides itself and is destroyed.
 */
using UnityEngine;

public class ShipUpgradeButton : MonoBehaviour
{
	#region Inspector Fields

	[SerializeField]
	private ShipUpgradeType upgradeType;

	[SerializeField]
	private GameObject[] canBeUpgradedElements;

	[SerializeField]
	private GameObject[] cannotBeUpgradedElements;

	[SerializeField]
	private GameObject[] cappedUpgradeElements;

	[SerializeField]
	private UILabel resourceCountLabel;

	[SerializeField]
	private UILabel currentLevelLabel;

	[SerializeField]
	private CoroutineSequenceElement showSequenceOnClick;
	
	[SerializeField]
	private CoroutineSequenceElement hideSequenceOnClick;

	#endregion

	#region Private properties

	/// <summary>
	/// The button starts hidden, so the first OnClick runs the show sequence.
	/// </summary>
	private bool hidden = true;

	#endregion

	#region Unity methods

	private void Awake() {
		GameEvents.Subscribe<ClickedUpgradeButtonEvent>(ClickedUpgradeButton);
	}
	
	private void OnDestroy() {
		GameEvents.Unsubscribe<ClickedUpgradeButtonEvent>(ClickedUpgradeButton);
	}

	private void OnEnable() {
		Refresh();
	}
	#endregion

	#region Private methods

	private void ClickedUpgradeButton(ClickedUpgradeButtonEvent evt) {
		// A purchase refreshes every button. Otherwise, only an open button that did not raise the
		// event hides, which leaves the clicked one open.
		if (evt.Bought)
		{
			this.Refresh();
		}
		else if (!this.hidden && evt.Id != GetInstanceID())
		{
			if (hideSequenceOnClick != null)
			{
				hideSequenceOnClick.Run();
			}
			hidden = !hidden;
		}
	}

	private void Refresh() {
		resourceCountLabel.SetParameter("amount", new UnlocalizedStringItem(Hub.Ship.Upgrades.GetNextUpgradeCost(this.upgradeType).ToString(), StringItem.Effect.NoEffect));
		// The level is shown one-based, so a current level of 0 displays 1.
		currentLevelLabel.SetParameter("amount", new UnlocalizedStringItem((Hub.Ship.Upgrades.GetCurrentLevel(this.upgradeType) + 1).ToString(), StringItem.Effect.NoEffect));
		
		bool canUpgrade = Hub.Ship.Upgrades.CanUpgrade(this.upgradeType);
		bool atCap = Hub.Ship.Upgrades.IsAtLevelCap(this.upgradeType);

		foreach (GameObject obj in this.canBeUpgradedElements) {
			obj.SetActive(canUpgrade);
		}

		foreach(GameObject obj in this.cannotBeUpgradedElements) {
			// Cannot-upgrade elements show only below the cap, so at the cap just the capped group
			// is active.
			obj.SetActive(!canUpgrade && !atCap);
		}

		foreach(GameObject obj in cappedUpgradeElements) {
			obj.SetActive(atCap);
		}

		if (Hub.Ship.Upgrades.IsAtLevelCap(this.upgradeType))
		{
			if (!this.hidden && this.hideSequenceOnClick != null)
			{
				this.hideSequenceOnClick.Run();
			}
			// This destroys only this component, not its GameObject, and OnDestroy then
			// unsubscribes from the event.
			UnityEngine.Object.Destroy(this);
		}
	}

	public void OnClick() {
		if (this.hidden) {
			if (this.showSequenceOnClick != null)
			{
				this.showSequenceOnClick.Run();
			}
			GameEvents.Invoke<ClickedUpgradeButtonEvent>(new ClickedUpgradeButtonEvent(this.GetInstanceID(), false));
		}
		else if (this.hideSequenceOnClick != null) {
			this.hideSequenceOnClick.Run();
		}
		this.hidden = !this.hidden;
	}

	public void PurchaseUpgrade() {
		Hub.Ship.Upgrades.BuyUpgrade(this.upgradeType);
		// The bought event also reaches this button, which refreshes itself through
		// ClickedUpgradeButton.
		GameEvents.Invoke<ClickedUpgradeButtonEvent>(new ClickedUpgradeButtonEvent(this.GetInstanceID(), true));
	}

	#endregion
}
