/*
 * Each frame while a ring is selected, sets this slider to one minus that ring's MaxEllipseness.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class MaxEllipticitySlider : MonoBehaviour
{
    UISlider _slider;
    UISlider slider
    {
        get
        {
            // Looks up the slider once and reuses it; RequireComponent keeps one present.
            return _slider = _slider ?? GetComponent<UISlider>();
        }
    }

    void Update()
    {
        if (SolarSystemBuilderSelection.selectedRing != null)
        {
            slider.value = 1 - Hub.SolarSystem.DesignerManager.MaxEllipseness(SolarSystemBuilderSelection.selectedRing);
        }
    }
}
