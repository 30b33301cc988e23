/*
 * Adds a serialized upgrade level and price, exposed read-only, to a SimpleUnlockable.
 */
using UnityEngine;

public class ShipUpgradeUnlockable : SimpleUnlockable
{
	#region Inspector Properties

	[SerializeField]
	private int _level;

	[SerializeField]
	private int _price;


	#region Public Properties

	public int Level
	{
		get
		{
			return this._level;
		}
	}

	public int Price
	{
		get
		{
			return this._price;
		}
	}

	#endregion
	#endregion
}
