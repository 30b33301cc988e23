/*
 * Closes SerializedType over IAchievementProgressReporter as a non-generic class marked
 * serializable.
 */
namespace Sticky.GameServices
{
    [System.Serializable]
    public class IAchievementProgressReporterType : SerializedType<IAchievementProgressReporter> { }
}
