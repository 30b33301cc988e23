/*
 * Contract for supplying a Unity social platform; the implementations shown can return null.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
	public interface IPlatformProvider
	{
		ISocialPlatform GetPlatform();
	}
}
