using UnityEngine;
using SLinq;

/// <summary>
/// Every patch the player can earn, in gallery order; loaded from Resources as "PatchesLibrary".
/// </summary>
public class PatchesLibrary : ScriptableObjectBase<PatchesLibrary> {

	[SerializeField] private PatchUnlockable[] patches;

	public static PatchUnlockable[] Patches {
		get { return instance.patches; }
	}

	/// <summary>
	/// Null when no patch has the id.
	/// </summary>
	public static PatchUnlockable GetPatch(string id) {
		return Patches.Where(p => p.PatchId == id).FirstOrDefault();
	}
}
