using UnityEngine;

/// <summary>
/// Decides once which costly graphical features the device can afford: a device without image
/// effects is low end and gets none of them.
/// </summary>
public static class LowEndSettings
{
    public enum GraphicalFeature
    {
        ExcessiveCode,
        ExcessiveGeometry
    }

    private static bool lowEnd;

    public static void Init()
    {
        lowEnd = !SystemInfo.supportsImageEffects;
    }

    public static bool IsFeatureSupported(GraphicalFeature feature)
    {
        return !lowEnd;
    }
}
