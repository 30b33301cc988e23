/// <summary>
/// Called with the result after the client attempts to log in with predefined callback.
/// </summary>
public class LoginEndedEvent
{
	/// <summary>
	/// Carries only whether the login worked, not why it failed.
	/// </summary>
	public readonly bool LoggedIn;

	public LoginEndedEvent(bool loggedIn)
	{
		this.LoggedIn = loggedIn;
	}
}
