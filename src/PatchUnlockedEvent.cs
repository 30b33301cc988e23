/// <summary>
/// Carries the PatchId of a patch that has just unlocked.
/// </summary>
public class PatchUnlockedEvent {

	public string PatchId;

	public PatchUnlockedEvent(string patchId) {
		PatchId = patchId;
	}
}
