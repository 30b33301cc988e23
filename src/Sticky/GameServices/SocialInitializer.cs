/*
 * Initializes the configured social platforms one at a time: it creates the type at the current
 * index, waits for its callback, then moves to the next. Finished becomes true once the index
 * passes the end of the list.
 */
using UnityEngine;
using System;

namespace Sticky.GameServices
{
	public class SocialInitializer : Initializer
	{
		private int index;

		private bool finished;

		public override void Initialize()
		{
			finished = false;
			index = 0;
			InitPlatform();
		}

		public override bool Finished
		{
			get
			{
				return finished;
			}
		}

		private void InitPlatform()
		{
			if (index < SocialInitializerConfiguration.SupportedPlatforms.Length)
			{
				ISocialInitializer socialInitializer = (ISocialInitializer)Activator.CreateInstance(SocialInitializerConfiguration.SupportedPlatforms[index].SelectedType);
				socialInitializer.Initialize(PlatformInitialized);
			}
			else
			{
				finished = true;
			}
		}

		private void PlatformInitialized(bool success)
		{
			// Clamps the index so the log line stays inside the array.
			Debug.Log(SocialInitializerConfiguration.SupportedPlatforms[Mathf.Min(index, SocialInitializerConfiguration.SupportedPlatforms.Length - 1)].SelectedType + " initialization " + success);
			index++;
			InitPlatform();
		}
	}
}
