/*
 * Loads friend ids on the web by running a JavaScript call through RawJSRequest and decoding the
 * JSON array reply into strings. GetFriends stores the caller's callback in a field, and the
 * completion handler reads that field, so the two share state across the asynchronous request.
 */
using System;
using System.Collections;
using SLinq;
using UnityEngine;

/// <summary>
/// Implements a friends loader for web. Uses the Facebook Javascript SDK to make an authenticated request for user friends.
/// </summary>
public class FacebookWebFriendLoader : FacebookFriendLoader
{
	private Action<WebError, string[]> loadCallback;

	public override void GetFriends (Action<WebError, string[]> callback)
	{
		loadCallback = callback;
		// The format produces the script text facebook.GetConnections(cb);
		RawJSRequest req = new RawJSRequest (string.Format ("facebook.GetConnections({0});", "cb"));
		req.onComplete += OnLoadFriendsRequestComplete;
		req.Start ();
	}

	private void OnLoadFriendsRequestComplete (Request<string> req)
	{
		Debug.Log (string.Format ("Received Facebook Javascript SDK response:\n{0}", req.result));
		// The handler detaches itself so this request delivers a result only once.
		req.onComplete -= OnLoadFriendsRequestComplete;
		string[] friends;
		try {
			// A reply that is not JSON or not an array, or that holds non-string items, throws
			// here. That failure is reported as InsufficientPermissions with a null friend list.
			friends = (JSON.JsonDecode (req.result) as ArrayList).Cast<string> ().ToArray ();
		} catch (Exception ex) {
			Debug.Log (string.Format ("Unable to load friends from Facebook response.\n{0}", ex.ToString ()));
			loadCallback (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.InsufficientPermissions), null);
			return;
		}
		loadCallback (null, friends);
	}
}
