/*
 * Abstract friend fetcher that reports an error or a string array through one callback.
 */
using UnityEngine;

public abstract class FacebookFriendLoader
{
	public abstract void GetFriends( System.Action<WebError, string[]> callback );
}
