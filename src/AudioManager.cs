using UnityEngine;

/// <summary>
/// Plays the game's sound effects. There is no sound output here: the effect last played is
/// kept.
/// </summary>
public class AudioManager : UnitySingleton<AudioManager>
{
    public enum SoundEffectType
    {
        WORMHOLE,
        ALERT_FUEL,
        PICKUP
    }

    public SoundEffectType? LastPlayed { get; private set; }

    public void Blast(SoundEffectType type)
    {
        LastPlayed = type;
    }

    public void BlastPickup()
    {
        Blast(SoundEffectType.PICKUP);
    }
}
