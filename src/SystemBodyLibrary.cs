/*
 * Holds the designer-edited table of system body definitions as a ScriptableObject and answers
 * lookups over it through static methods. The single asset is loaded lazily from a Resources
 * folder on first access and cached in a static field, and every query goes through that cache.
 * Queries filter the Info entries by id, body type and arch type, and most of them skip entries
 * flagged hideInDesigner.
 */
using UnityEngine;
using SLinq;
using SLinq.Linq;

public class SystemBodyLibrary : ScriptableObject {
	#region Constants

	public const string DEFAULT_FILENAME = "SystemBodyLibrary";

	#endregion

	#region Public Enums

	/// <summary>
	/// Unity serializes enum fields by their numeric value, so inserting members before existing
	/// ones would reinterpret values already stored in assets.
	/// </summary>
	public enum ArchType {
		None,
		Rock,
		Metal,
		Water,
		Gas,
		Asteroid,
		Comet
	}
	
	public enum Type {
		Sun,
		Planet,
		Moon,
        Protoplanet,
        Blackhole
    }

	#endregion

	#region Public Classes

	/// <summary>
	/// One body definition with read-only accessors over its serialized fields; cost and pickups
	/// list resource amounts.
	/// </summary>
	[System.Serializable]
	public class Info {
		#region Private

		[SerializeField]
		private string _id;

		[SerializeField]
		private int _level;

		[SerializeField]
		private Type _type;

		[SerializeField]
		private ArchType _archType;
        
		[SerializeField]
        private GameObject[] _graphics;

		[SerializeField]
		private ResourceType _resourceType;
		
		[SerializeField]
		private SystemBodyCost[] _pickups;

		[SerializeField]
		private SystemBodyCost[] _cost;

		[SerializeField]
		private string _iconName;

		[SerializeField]
		private bool _hideInDesigner;

        
        
        [SerializeField]
		private float _minRadius = 5;

		[SerializeField]
		private float _maxRadius = 15;
		
		[SerializeField]
		private float _density = 100;
        
        [SerializeField]
		private bool _allowOrbit = true;
		
		[SerializeField]
		private bool _simulateGravity = true;
        #endregion

        #region Public Accessors
        public string id {
			get {
				return this._id;
			}
		}
        public int level {
			get {
				return this._level;
			}
		}
        public Type type {
			get {
				return this._type;
			}
		}

		public ArchType archType {
			get {
				return this._archType;
			}
		}

		
		public GameObject[] graphics {
			get {
				return this._graphics;
			}
		}

		public float minRadius {
			get {
				return this._minRadius;
			}
		}
		
		public float maxRadius {
			get {
				return this._maxRadius;
			}
		}
		
		public float density {
			get {
				return this._density;
			}
		}
		
		public bool allowOrbit {
			get {
				return this._allowOrbit;
			}
		}
		
		public bool simulateGravity {
			get {
				return this._simulateGravity;
			}
		}
		
		public ResourceType resourceType {
			get {
				return _resourceType;
			}
		}
		
		public SystemBodyCost[] pickups {
			get {
				return _pickups;
			}
		}

		public SystemBodyCost[] cost {
			get {
				return this._cost;
			}
		}
		
		public string iconName {
			get {
				return this._iconName;
			}
		}
        
        public bool hideInDesigner
        {
            get
            {
                return this._hideInDesigner;
            }
        }

        public bool Locked {
            get {
                // This compares against the current save's profile level. For example, a body at
                // level 3 is locked for a profile at level 2 and unlocked at level 3.
                return level > InterstellarProfileManager.CurrentSaveGame.Profile.Level;
            }
        }
		#endregion
	}

	#endregion

	#region Private fields
    [SerializeField]
    private Info[] bodies;
	private static SystemBodyLibrary _instance;
    #endregion

    #region Public properties
    private static SystemBodyLibrary instance {
        get
        {
            // First access loads and caches the asset. Unity's null check also reloads it if the
            // cached asset has been destroyed or unloaded.
            if (_instance == null)
            {
                Load();
            }
            return _instance;
        }
        set {
            _instance = value;
        }
	}

    private static void Load() {
        SystemBodyLibrary resourceInstance = Resources.Load(DEFAULT_FILENAME, typeof(SystemBodyLibrary)) as SystemBodyLibrary;
        if (resourceInstance == null) {
            // A missing asset is fatal, so every static query throws instead of returning empty
            // results.
            throw new System.Exception("Can't find a 'SystemBodyLibrary' in a resources folder");
        }
        instance = resourceInstance;
    }

    public System.Collections.Generic.IEnumerable<Info> systemBodies {
		get {
			return this.bodies;
		}
	}

	public static System.Collections.Generic.IEnumerable<Info> SystemBodies {
		get {
			return instance.systemBodies;
		}
	}
    #endregion

    #region Public methods
    public static Info GetBodyInfo(string id) {
        // Searches every entry, hidden ones included. It returns null when no id matches, and the
        // first match when ids are duplicated.
        return instance.bodies.Where(i => i.id == id).FirstOrDefault();
    }
	
	/// <summary>
	/// Gets the body info of a random body of the specified type, skipping the excluded arch types
	/// </summary>
	public static Info GetBodyOfType(Type type, params ArchType[] excludedArchTypes)
	{
		// When no excluded arch types are passed, params gives an empty array and nothing is
		// excluded.
		return instance.bodies.Where(i => (!i.hideInDesigner && i.type == type && !excludedArchTypes.Contains(i.archType))).Random();
	}
	
    public static Info[] GetBodiesOfType(Type type)
    {
        // Results are ordered by ascending level, lowest level first.
        return instance.bodies.Where(i => (!i.hideInDesigner && i.type == type)).Sort((Info a, Info b) => a.level.CompareTo(b.level)).ToArray();
    }

    /// <summary>
    /// Gets the body info of the first body of the specified type and arch type
    /// </summary>
    public static Info GetBodyOfArchType(Type type, ArchType archType) {
        return instance.bodies.Where(i => (!i.hideInDesigner && i.type == type && i.archType == archType)).FirstOrDefault();
    }

	/// <summary>
	/// Gets the body infos of all bodies of the specified type and arch type
    /// </summary>
    public static Info[] GetBodiesOfArchType(Type type, ArchType archType)
	{
		// Unlike GetBodiesOfType, these results keep the asset's order and are not sorted by
		// level.
		return instance.bodies.Where(i => (!i.hideInDesigner && i.type == type && i.archType == archType)).ToArray();
	}
	
	/// <summary>
	/// The arch types that bodies of the type come in, each once
	/// </summary>
	public static ArchType[] GetArchTypes(Type type)
	{
		var archTypes = new System.Collections.Generic.List<ArchType>();
		// Arch types come out in order of first appearance in the level-sorted list. For example,
		// bodies Rock(1), Gas(2), Rock(3) give Rock, Gas.
		foreach (Info info in GetBodiesOfType(type))
		{
			if (!archTypes.Contains(info.archType)) archTypes.Add(info.archType);
		}
		return archTypes.ToArray();
	}

	/// <summary>
	/// Reorders the entries by id from the inspector's context menu. Query results that are not
	/// level-sorted then follow this order.
	/// </summary>
	[ContextMenu("Sort")]
	void Sort() {
		this.bodies = bodies.Sort((Info a, Info b) => a.id.CompareTo(b.id)).ToArray();
	}
    #endregion
}
