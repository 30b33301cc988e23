/// <summary>
/// A login the server accepted. It has a conflict when the device held progress of its own that
/// differs from the account's; the account's progress is the one kept.
/// </summary>
public class LoginResult
{
	public readonly bool HasConflict;

	public LoginResult(bool hasConflict)
	{
		HasConflict = hasConflict;
	}
}
