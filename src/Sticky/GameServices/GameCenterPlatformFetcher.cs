/*
 * Unity component that does nothing in Awake and destroys its own GameObject in Start.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
	public class GameCenterPlatformFetcher : MonoBehaviour
	{
		protected void Awake()
		{
		}

		protected void Start()
		{
			Destroy(gameObject);
		}
	}
}
