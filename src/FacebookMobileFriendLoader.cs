using System;
using System.Collections;

/// <summary>
/// Loads the player's friends who play the game through the Prime31 plugin's Graph requests.
/// </summary>
public class FacebookMobileFriendLoader : FacebookFriendLoader
{
	public override void GetFriends (Action<WebError, string[]> callback)
	{
		Facebook.instance.graphRequest ("me/friends", (error, data) => {
			if (!string.IsNullOrEmpty (error)) {
				callback (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError), null);
				return;
			}
			ArrayList ids = new ArrayList ();
			foreach (IDictionary friend in (IList)((IDictionary)data) ["data"]) {
				ids.Add (friend ["id"].ToString ());
			}
			callback (null, (string[])ids.ToArray (typeof(string)));
		});
	}
}
