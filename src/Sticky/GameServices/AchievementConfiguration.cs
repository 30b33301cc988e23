/*
 * Holds the serialized achievement groups in the shared configuration asset and looks them up by
 * ID. GetGroup scans in order and returns the first group with an equal ID, or null when none
 * matches.
 */
namespace Sticky.GameServices
{
    public class AchievementConfiguration : ScriptableObjectBase<AchievementConfiguration>
    {
        [UnityEngine.SerializeField]
		private AchievementGroup[] achievements;
        
        public static bool HasAchievements
        {
            get { return instance.achievements.Length > 0; }
        }

        public static AchievementGroup GetGroup(string id)
        {

            for (int i = 0; i < instance.achievements.Length; i++)
            {
                if (instance.achievements[i].Id == id)
                {
                    return instance.achievements[i];
                }
            }
			
			return null;
        }
    }
}
