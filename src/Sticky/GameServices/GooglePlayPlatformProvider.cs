using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
	public class GooglePlayPlatformProvider : IPlatformProvider
	{
		/// <summary>
		/// Finds the Google Play Games platform by reflection, so this compiles even when that
		/// plugin is not in the build; when the plugin is missing or its Instance is null, it
		/// returns null.
		/// </summary>
		public ISocialPlatform GetPlatform()
		{
			ISocialPlatform platform = null;

			Type pgpType = null;
			//Attempt to find the PlayGamesPlatform type
			pgpType = pgpType.FindTypeInAssemblies("GooglePlayGames.PlayGamesPlatform");

			//If the type isn't null, it is either loaded in or we can find it in one of the assemblies
			if (pgpType == null)
			{
				Debug.Log("[GooglePlayGameServices] Unsupported");
			}
			else
			{
				//Now we can get the 'Instance' property from the PlayGamesPlatform class
				PropertyInfo instanceProperty = pgpType.GetProperty("Instance");
				
				if (instanceProperty != null)
				{
					//Get the value of the instanceProperty (the target is null since it is a static property)
					object pgpInstance = instanceProperty.GetValue(null, null);
					
					if (pgpInstance != null)
					{
						// The cast throws if the Instance value does not implement
						// ISocialPlatform.
						platform = (ISocialPlatform)pgpInstance;
					}
				}
			}

			return platform;
		}
	}
}
