/*
 * Opens a platform dialog of a given type and turns its result into one callback. The constructor
 * stores the type and parameters. Open subscribes this instance to the static FacebookManager
 * dialog events before showing the dialog. The first success or failure event unsubscribes both
 * handlers and reports null or a generic WebError.
 */
using UnityEngine;
using System.Collections.Generic;

using Prime31;


public class FacebookDialog
{
	protected string type;
	protected Dictionary<string, string> parameters;
	protected System.Action<WebError> closeCallback;

	public FacebookDialog( string type, Dictionary<string, string> parameters )
	{
		this.type = type;
		this.parameters = parameters;
		// Writes into the caller's dictionary, the same object kept in the field, so any "method"
		// entry it holds is replaced by the type.
		parameters["method"] = type;
	}

	public void Open( System.Action<WebError> callback )
	{
		closeCallback = callback;

		FacebookManager.dialogCompletedWithUrlEvent += OnMobileSuccess;
		FacebookManager.dialogFailedEvent += OnMobileError;

		FacebookCombo.showDialog( type, parameters );
	}

	/// <summary>
	/// Detaching both handlers stops events from later dialogs reaching this instance.
	/// </summary>
	private void Unsubscribe()
	{
		FacebookManager.dialogCompletedWithUrlEvent -= OnMobileSuccess;
		FacebookManager.dialogFailedEvent -= OnMobileError;
	}

	private void OnMobileError( Prime31.P31Error error )
	{
		Unsubscribe();

		Debug.LogError( string.Format(
			"[FACEBOOK] Dialogue closed with error: ({0}) - {1}",
			error.code, error.message
			) );

		if( closeCallback != null )
		{
			// The P31Error code and message only reach the log; the callback always gets the same
			// generic error.
			closeCallback( WebErrorLookup.ErrorFromCode( WebError.ErrorCode.GenericError ) );
		}
	}

	private void OnMobileSuccess( string result )
	{
		Unsubscribe();

		Debug.Log( string.Format(
			"[FACEBOOK] Dialoge finished: {0}",
			result
			) );

		if( closeCallback != null )
		{
			closeCallback( null );
		}
	}
}
