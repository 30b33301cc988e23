/*
 * Holds the serialized leaderboard groups in the shared configuration asset and finds one by ID.
 * GetGroup walks the array in order and returns the first group with an equal ID, or null when
 * none matches.
 */
namespace Sticky.GameServices
{
    public class LeaderboardConfiguration : ScriptableObjectBase<LeaderboardConfiguration>
    {
        [UnityEngine.SerializeField]
        private LeaderboardGroup[] leaderboards;
        
        public static bool HasLeaderboards
        {
            get { return instance.leaderboards.Length > 0; }
        }

        public static LeaderboardGroup GetGroup(string id)
        {

            for (int i = 0; i < instance.leaderboards.Length; i++)
            {
                if (instance.leaderboards[i].Id == id)
                {
                    return instance.leaderboards[i];
                }
            }
			
			return null;
        }
    }
}
