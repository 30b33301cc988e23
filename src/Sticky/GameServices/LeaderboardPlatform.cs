/*
 * Serializable pairing of a set of Unity runtime platforms with one id.
 */
using UnityEngine;
using System;

namespace Sticky.GameServices
{
	[Serializable]
	public class LeaderboardPlatform
	{
		[SerializeField]
		public RuntimePlatform[] Platform;
		[SerializeField]
		public string Id;
	}
}
