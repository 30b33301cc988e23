using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a body's graphics its design: each design value is set as the shader property of that
/// name on every renderer below it. The colour properties are the ones the designer edits.
/// </summary>
public class CBCustomizer : MonoBehaviour
{
    [SerializeField]
    private string[] colorProperties = { "_Hue", "_Saturation", "_Brightness" };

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

    /// <summary>
    /// One editor, a copy of the given one, under the parent for each colour property; a property
    /// the design does not hold yet starts in the middle.
    /// </summary>
    public void CreateEditors(Dictionary<string, float> designValues, CBS.CBEditorElement editor, Transform parent)
    {
        foreach (string property in colorProperties)
        {
            if (!designValues.ContainsKey(property))
            {
                designValues[property] = 0.5f;
            }
            CBS.CBEditorElement element = (CBS.CBEditorElement)Instantiate(editor);
            element.name = "Color" + property;
            element.transform.parent = parent;
            element.gameObject.SetActive(true);
            element.Initialize(property, designValues, new CBS.CBColorProperty(property, GetComponentsInChildren<Renderer>(true)));
        }
    }
}
