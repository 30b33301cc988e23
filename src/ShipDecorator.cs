/*
 * Shows or hides a ship's upgrade models to match each upgrade's current level, and replaces the
 * materials on the child renderers with the selected style's material. Awake subscribes to the
 * upgrade and style change events, and OnDestroy removes those subscriptions. Changes that arrive
 * while the object is inactive in the hierarchy are skipped. OnEnable reapplies both, so the ship
 * catches up when it becomes active again.
 */
using UnityEngine;

public class ShipDecorator : MonoBehaviour
{
	#region Serialized Classes

	[System.Serializable]
	private class ShipUpgradeGroup
	{
		[SerializeField]
		public string Name;

		[SerializeField]
		public ShipUpgradeType Upgrade;

		[SerializeField]
		public GameObject[] Objects;

		/// <summary>
		/// These are one-based levels at which this group's objects are active, and the current
		/// level plus one is checked against them.
		/// </summary>
		[SerializeField]
		public int[] VisibleAtLevels;
	}

	[System.Serializable]
	private class ShipStyleGroup
	{
		[SerializeField]
		public string Name;

		[SerializeField]
		public ShipStyleType Style;

		[SerializeField]
		public Material MaterialStyle;
	}

	#endregion

	#region Inspector Fields

	[SerializeField]
	private ShipUpgradeGroup[] upgrades;

	[SerializeField]
	private ShipStyleGroup[] styles;

	[SerializeField]
	private Renderer[] excludeFromStyles;

	#endregion

	#region Private Properties

	private Material StyleMaterial
	{
		get
		{
			// When no style matches, this falls back to the first entry, so styles must hold at
			// least one entry.
			for (int i = 0; i < this.styles.Length; i++)
			{
				if (this.styles[i].Style == Hub.Ship.Style.CurrentStyle)
				{
					return this.styles[i].MaterialStyle;
				}
			}
			return this.styles[0].MaterialStyle;
		}
	}

	#endregion

	#region Unity Methods

	private void Awake()
	{
		Hub.Ship.Upgrades.OnUpgradeChange += UpgradeChanged;
		Hub.Ship.Style.OnStyleChange += StyleChanged;
	}

	private void OnEnable()
	{
		Decorate();
	}

	private void OnDestroy()
	{
		Hub.Ship.Upgrades.OnUpgradeChange -= UpgradeChanged;
		Hub.Ship.Style.OnStyleChange -= StyleChanged;
	}

	#endregion

	#region Private Methods

	private void UpgradeChanged(ShipUpgradeType upgrade)
	{
		if (gameObject.activeInHierarchy)
		{
			ApplyShipUpgrades();
		}
	}

	private void StyleChanged(ShipStyleType style)
	{
		if (gameObject.activeInHierarchy)
		{
			ApplyShipStyle();
		}
	}

	public void Decorate()
	{
		ApplyShipUpgrades();
		ApplyShipStyle();
	}

	private void ApplyShipUpgrades()
	{
		for (int i = 0; i < this.upgrades.Length; i++)
		{
			int level = Hub.Ship.Upgrades.GetCurrentLevel(this.upgrades[i].Upgrade);
			// The upgrade system's levels start at zero, so a level of 0 becomes 1 here and shows
			// the groups that list 1.
			level++;
			bool visible = this.upgrades[i].VisibleAtLevels.Contains(level);
			for (int j = 0; j < this.upgrades[i].Objects.Length; j++)
			{
				if (this.upgrades[i].Objects[j] != null)
				{
					this.upgrades[i].Objects[j].SetActive(visible);
				}
			}
		}
	}

	private void ApplyShipStyle()
	{
		Material styleMaterial = this.StyleMaterial;
		// Passing true also collects renderers on inactive children, so they are restyled before
		// they are shown.
		Renderer[] renderers = base.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			if (!this.excludeFromStyles.Contains(renderers[i]) && renderers[i] != null)
			{
				// Every material slot on the renderer gets the same style material, and the array
				// has to be assigned back for the change to take effect.
				Material[] materials = renderers[i].sharedMaterials;
				for (int j = 0; j < materials.Length; j++)
				{
					materials[j] = styleMaterial;
				}
				renderers[i].sharedMaterials = materials;
			}
		}
	}
	#endregion
}
