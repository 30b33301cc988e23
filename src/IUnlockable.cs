/// <summary>
/// Something that can be unlocked, with an integer id and a flag for whether it starts locked.
/// </summary>
public interface IUnlockable {
	int UId { get; }
	bool StartsLocked { get; }
}
