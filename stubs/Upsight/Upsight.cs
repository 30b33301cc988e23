// Stand-in for the Upsight SDK: it records the requests it gets (and logs the app-open ones) and has no content to show, so every content request fails.
using System;
using System.Collections.Generic;

public static class Upsight
{
	public static readonly List<string> requests = new List<string>();

	public static void init(string androidAppToken, string androidAppSecret, string gcmProjectNumber)
	{
		requests.Add("init");
	}

	public static void requestAppOpen()
	{
		requests.Add("app open");
		UnityEngine.Debug.Log("[Upsight] app open requested");
	}

	public static void preloadContentRequest(string placementId, Dictionary<string, object> customDimensions)
	{
		requests.Add("preload " + placementId);
	}

	public static void sendContentRequest(string placementId, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> customDimensions)
	{
		requests.Add("content " + placementId);
		if (UpsightManager.contentRequestFailedEvent != null) UpsightManager.contentRequestFailedEvent(placementId, "No content available");
	}
}

public static class UpsightManager
{
	public static Action<string, string> contentDismissedEvent;
	public static Action<string, string> contentRequestFailedEvent;
	public static Action<string> contentWillDisplayEvent;
}
