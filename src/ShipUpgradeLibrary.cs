using System;
using System.Collections.Generic;

using UnityEngine;
using SLinq;

/// <summary>
/// A library of ship upgrades (engines, drills, scanners)
/// </summary>
public class ShipUpgradeLibrary : ScriptableObject {

	// Resource name of the library
	public const string DEFAULT_FILENAME = "ShipUnlockableLibrary";
	/// <summary>
	/// Loaded lazily from Resources on first access and then cached.
	/// </summary>
	private static ShipUpgradeLibrary _instance;

	//
	// Info container for an upgrade type and its levels
	//
	[Serializable]
	public class ShipUpgradeCategory
	{
		[SerializeField] private ShipUpgradeType _type;
		[SerializeField] private string _spriteName;
		[SerializeField] private ShipUpgradeLevel[] _levels;

		public ShipUpgradeType Type { get { return _type; } }
		public string SpriteName { get { return _spriteName; } }
		public ShipUpgradeLevel[] Levels { get { return _levels; } }
	}

	//
	// Info container for a specific Upgrade type at a level
	//
	[Serializable]
	public class ShipUpgradeLevel
	{
		[SerializeField] private int _cost;
		[SerializeField] private float _value;

		public int Cost { get { return _cost; } }
		public float Value { get { return _value; } }
	}

	[SerializeField] private ShipUpgradeCategory[] _unlockables;

	// Load the resource into the singleton instance of the class
	private static ShipUpgradeLibrary instance {
		get {
			// If the class isn't loaded, load it
			if (_instance == null)
			{
				Load();
			}
			return _instance;
		}

		set { _instance = value; }
	}
	
	//
	// Loads the library from a resources folder
	//
	private static void Load()
	{
		ShipUpgradeLibrary loadedAsset = Resources.Load(DEFAULT_FILENAME, typeof(ShipUpgradeLibrary)) as ShipUpgradeLibrary;
		// A missing asset throws at once instead of returning null.
		if (loadedAsset == null) { throw new Exception("Can't find a 'ShipUnlockableLibrary' in a resources folder"); }
		instance = loadedAsset;
	}
	
	//
	// Returns all upgrade categories
	//
	public IEnumerable<ShipUpgradeCategory> Unlocks
	{
		get {
			return _unlockables;
		}
	}


	//
	// Returns the current instance's upgrade categories
	//
	public static IEnumerable<ShipUpgradeCategory> Unlockables
	{
		get
		{
			return instance.Unlocks;
		}
	}

	//
	// Returns the current instance's upgrade category of the given type
	//
	public static ShipUpgradeCategory GetUpgradeByType(ShipUpgradeType type)
	{
		// Returns null when no category has the given type.
		return instance.Unlocks.Where(i => i.Type == type).FirstOrDefault();
	}
}
