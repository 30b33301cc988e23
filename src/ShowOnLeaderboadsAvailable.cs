/*
 * On enable, deactivates its game object when the leaderboard configuration reports no
 * leaderboards.
 */
using UnityEngine;

public class ShowOnLeaderboadsAvailable : MonoBehaviour 
{
	private void OnEnable()
	{
        gameObject.SetActive(Sticky.GameServices.LeaderboardConfiguration.HasLeaderboards);
	}
}
