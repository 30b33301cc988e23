/*
 * Serializable entry that pairs a reporter type, chosen through a serialized type field, with the
 * achievement ID that reporter should use.
 */
using System;
using Sticky.GameServices;
using UnityEngine;

namespace Sticky.GameServices
{
    [Serializable]
    public class AchievementMappedType
    {
        [SerializeField]
        private IAchievementProgressReporterType reporter;

        [SerializeField]
        private string id;

        public Type ReporterType
        {
            get { return reporter.SelectedType; }
        }

        public string Id
        {
            get { return id; }
        }
    }
}
