/*
 * Holds the settings for a nebula skysphere material and fills them from one of eleven hard-coded
 * presets. The constructor sets starting values. ApplyPreset then stores the seed, derives a yaw
 * rotation from it and overwrites colors, intensities and tile scales for the chosen preset id.
 * The caller reads presetNum to bound its random pick and then copies the public fields into
 * shader properties.
 */
using UnityEngine;

public class NebulaData 
{
    public Color              nebula1Color;
    public Color              nebula2Color;
    public Color              glowColor;

    /// <summary>
    /// Last seed passed to ApplyPreset; here it is only used to derive rotation.
    /// </summary>
    public int                seed;
    /// <summary>
    /// Yaw in degrees that the caller applies to the skysphere's parent; ApplyPreset sets it to
    /// seed times 33.
    /// </summary>
    public float              rotation;

    /// <summary>
    /// The caller passes the two intensities to the _Blend1 and _Blend2 material floats and
    /// intensityMultiplier to _Intensity; presets use negative as well as positive values.
    /// </summary>
    public float              nebula1Intensity;
    public float              nebula2Intensity;
    public float              intensityMultiplier;

    /// <summary>
    /// Tile scales for the two nebula textures. The constructor leaves both at zero, so they only
    /// take a value once ApplyPreset hits a matching case.
    /// </summary>
    public Vector2            nebula1_Tile;
    public Vector2            nebula2_Tile;

    /// <summary>
    /// This must equal the number of switch cases below. Callers pick ids with Random.Range(0,
    /// presetNum), whose int form excludes the upper bound and so yields 0 to 10.
    /// </summary>
    public int                presetNum = 11;

    public NebulaData()
    {
        nebula1Color = new Color(23, 29, 36);
        nebula2Color = new Color(128, 244, 255);
        glowColor = new Color(19, 20, 24);

        nebula1Intensity = 0.5f;
        nebula2Intensity = -0.3f;
        intensityMultiplier = 2.6f;

        seed = 0;
        rotation = 0;
    }

    // Only use editor color values directly for fixed nebulaData-values
    // I use color int 0-1 range for color RGB 0-255 range
    public void ApplyPreset(int _id, int _seed)
    {
        seed = _seed;
        // Worked example: seed 3 gives 99 degrees, and seed 20 gives 660, which as a rotation is
        // the same as 300.
        rotation = seed * 33;
        
        // An id outside 0 to 10 matches no case, so colors, intensities and tiles stay as they
        // were before the call while seed and rotation still change.
        switch(_id)
        {
            // Every case sets all eight preset fields, so moving from one preset to another leaves
            // nothing of the earlier one behind.
            case 0:
                // Slight Yellowish Vibe
                nebula1Color = new Color(0.245f, 0.37f, 0.375f);
                nebula2Color = new Color(1f, 0.821f, 0.5f);
                glowColor = new Color(0.006f, 0.007f, 0.033f);

                nebula1Intensity = 1f;
                nebula2Intensity = -0.3f;
                intensityMultiplier = 1.5f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(1f, 1f);

                break;

            case 1:
                // Highly Tealish + Heavily Orangy Mixed Vibe
                nebula1Color = new Color(0.509f, 0.949f, 0.93f);
                nebula2Color = new Color(0.478f, 0.321f, 0.2f);
                glowColor = new Color(0.074f, 0.032f, 0.032f);

                nebula1Intensity = -0.28f;
                nebula2Intensity = 0.53f;
                intensityMultiplier = 3.08f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(1f, 1f);
                break;

            case 2:
                // Greenish + Orangy Vibe
                nebula1Color = new Color(0.145f, 0.243f, 0.161f);
                nebula2Color = new Color(0.162f, 0.144f, 0.048f);
                glowColor = new Color(0.074f, 0.032f, 0.032f);

                nebula1Intensity = 1.5f;
                nebula2Intensity = 3.93f;
                intensityMultiplier = 0.74f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(1f, 1f);
                break;

            case 3:
                // Greenish + Brownish Vibe
                nebula1Color = new Color(0.069f, 0.281f, 0.324f);
                nebula2Color = new Color(1f, 0.699f, 0.699f);
                glowColor = new Color(0.126f, 0.163f, 0.235f);

                nebula1Intensity = 1f;
                nebula2Intensity = -0.55f;
                intensityMultiplier = 0.96f;

                nebula1_Tile = new Vector2(1f, 1f);
                // A tile value below 1 stretches the second texture: 0.6 on X shows 0.6 repeats
                // across U, so its features look wider than with the 1 used by presets 0 to 2.
                nebula2_Tile = new Vector2(0.6f, 1f);
                break;

            case 4:
                // DeepGreen + OrangeBrown Vibe
                nebula1Color = new Color(0.352f, 0.224f, 0.676f);
                nebula2Color = new Color(0.75f, 0.426f, 0.331f);
                glowColor = new Color(0.107f, 0.105f, 0.11f);

                nebula1Intensity = -1.21f;
                nebula2Intensity = 1.08f;
                intensityMultiplier = 2.15f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(0.7f, 0.7f);
                break;

            case 5:
                // OrangeBrown + Blue Vibe
                nebula1Color = new Color(0.141f, 0.09f, 0.09f);
                nebula2Color = new Color(0f, 0.409f, 0.426f);
                glowColor = new Color(0.103f, 0.073f, 0.091f);

                nebula1Intensity = -2.76f;
                nebula2Intensity = 0.25f;
                intensityMultiplier = 3.42f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(1f, 1f);
                break;

            case 6:
                // Whitish + MustardBrown Vibe
                nebula1Color = new Color(0.411f, 0.522f, 0.522f);
                nebula2Color = new Color(0.316f, 0.213f, 0.119f);
                glowColor = new Color(0.809f, 0.577f, 0.452f);

                nebula1Intensity = 4.1f;
                nebula2Intensity = 20.2f;
                intensityMultiplier = 0.18f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(1f, 1f);
                break;

            case 7:
                // Brick + MustardBrown Vibe
                nebula1Color = new Color(0.544f, 0.264f, 0.2f);
                nebula2Color = new Color(0.441f, 0.336f, 0.178f);
                glowColor = new Color(0.141f, 0.311f, 0.368f);

                nebula1Intensity = -1.06f;
                nebula2Intensity = 3.48f;
                intensityMultiplier = 0.4f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(0.7f, 0.7f);
                break;

            case 8:
                // GrayishYellow + BlackGreen Vibe
                nebula1Color = new Color(0.493f, 0.49f, 0.38f);
                nebula2Color = new Color(0.067f, 0.11f, 0.071f);
                glowColor = new Color(0.084f, 0.138f, 0.243f);

                nebula1Intensity = -1.77f;
                nebula2Intensity = 10.96f;
                intensityMultiplier = 1.09f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(0.8f , 0.6f);
                break;

            case 9:
                // DeepGreen + DYellow Vibe
                nebula1Color = new Color(0.211f, 0.5f , 0.188f);
                nebula2Color = new Color(0.441f, 0.336f , 0.178f);
                glowColor = new Color(0.166f, 0.306f, 0.353f);

                nebula1Intensity = -4.16f;
                nebula2Intensity = 9.69f;
                intensityMultiplier = 0.4f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(1f , 0.6f);
                break;

            case 10:
                // WhiteNeon + RedPurple Vibe
                nebula1Color = new Color(0.7f, 0.75f , 0.713f);
                nebula2Color = new Color(0.176f, 0.045f , 0.045f);
                glowColor = new Color(0.213f, 0.174f, 0.072f);

                nebula1Intensity = -0.48f;
                nebula2Intensity = 5.48f;
                intensityMultiplier = 1f;

                nebula1_Tile = new Vector2(1f, 1f);
                nebula2_Tile = new Vector2(0.8f, 0.6f);
                break;
        }
    }
}
