/// <summary>
/// A login the server accepted. It has a conflict when the device held progress of its own that
/// differs from the account's; the account's progress is used until the player keeps the device's.
/// </summary>
public class LoginResult
{
	public readonly bool HasConflict;

	/// <summary>
	/// The progress the device held before the login.
	/// </summary>
	public readonly GameData DeviceGameData;

	public LoginResult(bool hasConflict, GameData deviceGameData)
	{
		HasConflict = hasConflict;
		DeviceGameData = deviceGameData;
	}
}
