/*
 * Turns a seed into a nebula look. The seed picks one of the NebulaData presets, the chosen
 * colors, blend values and tiling are written to this object's material, and the parent is turned
 * about Y.
 */
using UnityEngine;

public class NebulaCustomizer : MonoBehaviour 
{
    [SerializeField]
    int                                 seed;

    [SerializeField]
    int                                 presetId;

    NebulaData                          nebulaData;
    Material                            mat;

    bool                                debugMode = false;

    public void SetNebulaData(int seed)
    {
        nebulaData = new NebulaData ();
        this.seed = seed;

        // The global seed is saved and restored afterwards, so the same seed always picks the same
        // preset without leaving Random on this seed for other code.
        int		curSeed = Random.seed;

        Random.seed = seed;

        presetId = Random.Range(0, nebulaData.presetNum);

        ApplyNebulaData();

        Random.seed = curSeed;
    }

    void ApplyNebulaData()
    {
        // Changes the parent Skdysphere object's eulerAngles.y using the nebulaData.rotation value 
        // to make the background-skysphere's nebula look different
        
        nebulaData.ApplyPreset(presetId, seed);
        // Rotate is relative, so each call adds to the parent's current yaw rather than replacing
        // it.
        transform.parent.Rotate(new Vector3(0, nebulaData.rotation, 0));

        mat = GetComponent<Renderer>().material;
        mat.SetColor("_BaseColor", nebulaData.nebula1Color);
        mat.SetColor("_Nebula2Color", nebulaData.nebula2Color);
        mat.SetColor("_GlowColor", nebulaData.glowColor);

        mat.SetFloat("_Blend1", nebulaData.nebula1Intensity);
        mat.SetFloat("_Blend2", nebulaData.nebula2Intensity);
        mat.SetFloat("_Intensity", nebulaData.intensityMultiplier);

        mat.SetTextureScale("_MainTex", nebulaData.nebula1_Tile);
        mat.SetTextureScale("_Nebula2Tex", nebulaData.nebula2_Tile);
    }
	
	void Update () 
    {	
	}

    void Start()
    {
    }
}
