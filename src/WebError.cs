/*
 * Models a web failure as a numeric code plus a translation key and sheet, and keeps a static
 * table that maps codes to shared WebError instances. ErrorFromCode resolves codes through that
 * table and falls back to the internal error entry, while RegisterError and UnregisterError change
 * the table at run time. Errors are equal when their codes match, and a WebError converts to true
 * whenever it is not null, so null means success.
 */
using System;
using System.Collections.Generic;


public class WebError {
	public int code;
	public string translationKey;
	public string translationSheet;

	// The names the callers give the lookup's codes; no error is null.
	public static readonly WebError None = null;
	public const int NETWORK_ERROR = WebErrorLookup.CODE_UNABLE_TO_CONNECT_TO_SERVER;
	public const int INTERNAL_ERROR = WebErrorLookup.CODE_INTERNAL_ERROR;

	public static class ErrorCode {
		public const int GenericError = WebErrorLookup.CODE_INTERNAL_ERROR;
		public const int InsufficientPermissions = WebErrorLookup.CODE_NOT_AUTHORIZED;
	}

	/// <summary>
	/// Uses the same code and key as the table's entry for code 1, so it compares equal to
	/// ErrorFromCode(1) even though it is a separate instance.
	/// </summary>
	public WebError() : this(WebErrorLookup.CODE_INTERNAL_ERROR, "responsecode_internal_error", "text") {}

	public WebError(int code, string translationKey, string translationSheet = "text") {
		this.code = code;
		this.translationKey = translationKey;
		this.translationSheet = translationSheet;
	}

	public override bool Equals(System.Object obj) {
		if(obj == null) {
			return false;
		}

		WebError error = obj as WebError;
		// The cast to object checks the reference directly instead of going through the overloaded
		// == operator.
		if((object)error == null) {
			return false;
		}

		// Only the code is compared, so two errors with code 100 but different translation keys
		// are equal.
		return code == error.code;
	}

	public bool Equals(WebError error) {
		if((object)error == null) {
			return false;
		}

		return (code == error.code);
	}

	/// <summary>
	/// Returning the code keeps hashing consistent with Equals, which also looks only at the code.
	/// </summary>
	public override int GetHashCode() {
		return code;
	}

	public override string ToString() {
		return string.Format("[WebError - code: {0}, desc: {1}]", code, translationKey);
	}


	/// <summary>
	/// Lets callers write if (error) to test for a failure; WebError.None is null, so it converts
	/// to false.
	/// </summary>
	public static implicit operator bool(WebError error) {
		return error != null;
	}

	public static bool operator ==(WebError a, WebError b) {
		// If both are null, or both are same instance, return true.
		if (System.Object.ReferenceEquals(a, b)) {
			return true;
		}

		// If one is null, but not both, return false.
		if (((object)a == null) || ((object)b == null)) {
			return false;
		}

		// Return true if the fields match:
		return a.code == b.code;
	}

	public static bool operator !=(WebError a, WebError b) {
		return !(a == b);
	}
}

/// <summary>
/// Entries in the table are shared objects with public fields, so changing an error that a lookup
/// returns changes every later lookup of that code.
/// </summary>
public static class WebErrorLookup {
	public const int CODE_INTERNAL_ERROR = 1;
	public const int CODE_NO_NETWORK_CONNECTION = 2;
	public const int CODE_UNABLE_TO_CONNECT_TO_SERVER = 3;
	public const int CODE_INVALID_RESPONSE = 4;
	public const int CODE_NOT_AUTHORIZED = 5;
	public const int CODE_REQUIRES_UPDATE = 6;

	//Client errors 50+
	public const int CODE_UPLOAD_ERROR = 50;
	public const int CODE_DOWNLOAD_ERROR = 60;

	//Request errors 100+

	static readonly Dictionary<int, WebError> errorSet = new Dictionary<int, WebError>() {
		{CODE_INTERNAL_ERROR			, new WebError(CODE_INTERNAL_ERROR			, "responsecode_internal_error"			, "text")},
		{CODE_NO_NETWORK_CONNECTION		, new WebError(CODE_NO_NETWORK_CONNECTION	, "responsecode_no_network_connection"	, "text")},
		{CODE_UNABLE_TO_CONNECT_TO_SERVER, new WebError(CODE_UNABLE_TO_CONNECT_TO_SERVER, "responsecode_unable_to_connect_to_server","text")},
		{CODE_INVALID_RESPONSE			, new WebError(CODE_INVALID_RESPONSE		, "responsecode_invalid_response"		, "text")},
		{CODE_NOT_AUTHORIZED			, new WebError(CODE_NOT_AUTHORIZED			, "responsecode_not_authorized"			, "text")},
		{CODE_REQUIRES_UPDATE			, new WebError(CODE_REQUIRES_UPDATE			, "responsecode_requires_update"		, "text")},

		//client errors
		{CODE_UPLOAD_ERROR, new WebError(CODE_UPLOAD_ERROR	, "error_upload", "text")},
		{CODE_DOWNLOAD_ERROR, new WebError(CODE_DOWNLOAD_ERROR	, "error_download", "text")},


		//Fallback array
		{100, new WebError(100, "response_error_password_invalid_characters"			, "text")},
		{101, new WebError(101, "response_error_password_include_number"				, "text")},
		{102, new WebError(102, "response_error_passwordtooshort"						, "text")},
		{103, new WebError(103, "response_error_passwordtoolong"						, "text")},
		{104, new WebError(104, "response_error_displayname_to_short"					, "text")},
		{105, new WebError(105, "response_error_displayname_to_long"					, "text")},
		{106, new WebError(106, "response_error_emailinvalid"							, "text")},
		{107, new WebError(107, "response_error_email_already_exists"					, "text")},
		{108, new WebError(108, "response_error_login"									, "text")},
		{109, new WebError(109, "registrationreminder_account_activate_account"			, "text")},
		{110, new WebError(110, "response_error_password_include_spaces"				, "text")},
	};

	/// <summary>
	/// Unknown codes fall back to the code 1 entry, so ErrorFromCode(42) returns the
	/// responsecode_internal_error error; if code 1 is unregistered, an unknown code makes the
	/// indexer throw KeyNotFoundException.
	/// </summary>
	public static WebError ErrorFromCode(int code) {
		WebError result;
		if(!errorSet.TryGetValue(code, out result)) {
			return errorSet[WebErrorLookup.CODE_INTERNAL_ERROR];
		}
		return result;
	}

	/// <summary>
	/// Converts the enum through ToInt, so NO_INTERNAL_CONNECTION resolves to code 3 and
	/// PROFILE_RESPONSE_ERROR resolves to code 1.
	/// </summary>
	public static WebError ErrorFromCode(WebErrorCode code) {
		return ErrorFromCode(code.ToInt());
	}

	public static int ToInt(this WebErrorCode code) {
		return (int)code;
	}

	/// <summary>
	/// registers a new WebError
	/// Is very useful to give contextual information about http errors. 
	/// </summary>
	public static void RegisterError(WebError error) {
		// The indexer adds or replaces, so registering an error whose code is already present
		// overrides the built-in entry for that code.
		errorSet[error.code] = error;
	}

	/// <summary>
	/// unregisters a WebError for a given error code.
	/// </summary>
	public static bool UnregisterError(WebError error) {
		// Removal goes by code alone, so it also removes an entry that a different instance with
		// the same code registered; it returns false when the code is not present.
		return errorSet.Remove(error.code);
	}
}

public enum WebErrorCode {
	NO_INTERNAL_CONNECTION = WebErrorLookup.CODE_UNABLE_TO_CONNECT_TO_SERVER,
	PROFILE_RESPONSE_ERROR = WebErrorLookup.CODE_INTERNAL_ERROR
}
