/*
 * On Awake, checks the configured graphical feature with LowEndSettings and, if it is unsupported,
 * removes or switches off one target; the component then destroys itself either way. The target is
 * objectToDisable when set, otherwise every Renderer in children (inactive ones included) when
 * onlyEffectRenderers is on, otherwise the whole GameObject. destroyIfUnsupported chooses Destroy
 * over disabling.
 */
using UnityEngine;

public class LowEndFeature : MonoBehaviour {
    [SerializeField]
    private LowEndSettings.GraphicalFeature feature;

    [SerializeField]
    private bool destroyIfUnsupported;
    [SerializeField]
    private bool onlyEffectRenderers;
    [SerializeField]
    private MonoBehaviour objectToDisable;

    private void Awake() {
        if (!LowEndSettings.IsFeatureSupported(feature)) {
            if (destroyIfUnsupported) {
                if (objectToDisable != null) {
                    Destroy(objectToDisable);
                } else if (onlyEffectRenderers) {
                    var renderers = GetComponentsInChildren<Renderer>(true);

                    for (int i = 0; i < renderers.Length; i++) {
                        Destroy(renderers[i]);
                    }
                } else {
                    Destroy(gameObject);
                }

            } else {
                if (objectToDisable != null) {
                    objectToDisable.enabled = false;
                } else if (onlyEffectRenderers) {
                    var renderers = GetComponentsInChildren<Renderer>(true);
                    for (int i = 0; i < renderers.Length; i++) {
                        renderers[i].enabled = false;
                    }
                    // Only the disabling path stops particle emission, and it does so in inactive
                    // children too.
                    var systems = GetComponentsInChildren<ParticleSystem>(true);
                    for (int i = 0; i < systems.Length; i++) {
                        systems[i].enableEmission = false;
                    }
                } else {
                    gameObject.SetActive(false);
                }
            }
        }

        // The component is no longer needed.
        Destroy(this);
    }
}
