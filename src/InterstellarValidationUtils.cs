/// <summary>
/// Provide some functionality around validating user input
/// </summary>
public static class InterstellarValidationUtils {

	/// <summary>
	/// An enum representing the different possible passwords results
	/// </summary>
	public enum PasswordValidity {
		VALID,
		TOO_SHORT,
		TOO_LONG,
		CONTAINS_SPACES
	}

	/// <summary>
	/// Validates the password.
	/// </summary>
	/// <returns>The validity of the password.</returns>
	/// <param name="password">Password the user entered.</param>
	/// <param name="minLength">Minimum allowed length.</param>
	/// <param name="maxLength">Max allowed length.</param>
	public static PasswordValidity ValidatePassword (string password, int minLength = 6, int maxLength = 100) {

		// if the password contains a space
		if (password.Contains (" ")) {
			// Spaces are checked before length, so "ab c" reports CONTAINS_SPACES.
			return PasswordValidity.CONTAINS_SPACES;
		}

		// check the length
		if (password.Length < minLength) {
			return PasswordValidity.TOO_SHORT;
		}
		else if (password.Length > maxLength) {
			return PasswordValidity.TOO_LONG;
		}

		return PasswordValidity.VALID;
	}
}
