// Stand-in for Prime31's Facebook Graph client: answers "me", "me/permissions" and "me/friends" from the session FacebookCombo opened and its user's friends; posted images go nowhere.
using System;
using System.Collections.Generic;

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		path = path.TrimStart('/');
		if (!FacebookCombo.isSessionValid())
		{
			completionHandler("No open Facebook session", null);
		}
		else if (path.StartsWith("me/permissions"))
		{
			List<object> data = new List<object>();
			foreach (string permission in FacebookCombo.getSessionPermissions())
			{
				data.Add(new Dictionary<string, object> { { "permission", permission }, { "status", "granted" } });
			}
			completionHandler(null, new Dictionary<string, object> { { "data", data } });
		}
		else if (path.StartsWith("me/friends"))
		{
			List<object> data = new List<object>();
			foreach (string friend in FacebookCombo.userFriends)
			{
				data.Add(new Dictionary<string, object> { { "id", friend }, { "name", friend } });
			}
			completionHandler(null, new Dictionary<string, object> { { "data", data } });
		}
		else if (path.StartsWith("me"))
		{
			Dictionary<string, object> picture = new Dictionary<string, object> { { "url", FacebookCombo.userPictureUrl } };
			completionHandler(null, new Dictionary<string, object> {
				{ "id", FacebookCombo.userId },
				{ "first_name", FacebookCombo.userName },
				{ "picture", new Dictionary<string, object> { { "data", picture } } }
			});
		}
		else
		{
			completionHandler("Unknown graph path " + path, null);
		}
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		bool allowed = FacebookCombo.isSessionValid() && FacebookCombo.getSessionPermissions().Contains("publish_actions");
		completionHandler(allowed ? null : "(#200) publish_actions permission required", null);
	}
}
