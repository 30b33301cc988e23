using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a body's graphics its design: each design value is set as the shader property of that
/// name on every renderer below it.
/// </summary>
public class CBCustomizer : MonoBehaviour
{
    public void Init(Dictionary<string, float> designValues)
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
        {
            foreach (KeyValuePair<string, float> value in designValues)
            {
                renderer.material.SetFloat(value.Key, value.Value);
            }
        }
    }
}
