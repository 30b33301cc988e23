using UnityEngine;

/// <summary>
/// A lazily loaded singleton asset for each ScriptableObject subclass.
/// </summary>
public class ScriptableObjectBase<T> : ScriptableObject where T : Object {
	private static T _instance;

	public static ScriptableObject Create() {
		return ScriptableObject.CreateInstance(typeof(T));
	}

	protected static T instance {
		get {
			if (_instance == null) { LoadConfig(); }
			return _instance;
		}
		set { _instance = value; }
	}
    
	public static void LoadConfig() {
		// Grab the type name.
		string[] type = typeof(T).ToString().Split('.');
		string resource = type[type.Length - 1];

		// First, try to load the resource configuration.
		T config = Resources.Load(resource, typeof(T)) as T;

		// If that is not available, load the first one that exists.
		if (config == null) {
			// The fallback finds any loaded instance. If there is none, it throws instead of
			// returning null.
			T[] configs = Resources.FindObjectsOfTypeAll<T>();
			if (configs.Length == 0) {
				throw new System.Exception("Can't find a '" + typeof(T).ToString() + "' in any resource folder");
			} else {
				config = configs[0];
			}
		}

		instance = config;
	}
}
