/*
 * Serializable pairing of one achievement ID with its per-reporter mappings.
 */
using UnityEngine;

namespace Sticky.GameServices
{
    [System.Serializable]
    public class AchievementGroup
    {
        [SerializeField]
        public string Id;

        [SerializeField]
        public AchievementMappedType[] ImplementationGroups;
    }
}
