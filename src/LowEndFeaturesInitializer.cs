/*
 * Initializes LowEndSettings from the Awake of the object that carries this component.
 */
using UnityEngine;

public class LowEndFeaturesInitializer : MonoBehaviour {
    private void Awake() {
        LowEndSettings.Init();
    }
}
