/*
 * Contract for setting up one social service, reporting success to a callback when done.
 */
using UnityEngine;
using System;

namespace Sticky.GameServices
{
	public interface ISocialInitializer
	{
		void Initialize(Action<bool>finishedCallback);
	}
}
