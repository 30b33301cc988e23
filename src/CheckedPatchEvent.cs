/// <summary>
/// Holds a single PatchObject reference, set once by the constructor and read-only after that.
/// </summary>
public class CheckedPatchEvent
{
	public readonly PatchObject patch;

	public CheckedPatchEvent(PatchObject patch)
	{
		this.patch = patch;
	}
}
