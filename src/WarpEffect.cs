/*
 * Runs a full-screen warp post-effect. DoEffect records the ship direction and starts a coroutine
 * that ramps the warp fraction from 0 to 1, calls the optional middle callback, then ramps back to
 * 0. The component is enabled only during a run. Each frame, OnRenderImage passes the direction
 * and fraction to the material while blitting.
 */
using UnityEngine;
using System.Collections;
using System;

public class WarpEffect : MonoBehaviour {

    public static WarpEffect instance { get; private set; }

    #region Inspector
    #pragma warning disable 0649

    [SerializeField]
    float lerpTime = 1.0f;

    [SerializeField]
    Shader shader;

    [SerializeField]
    CameraEvents cameraEvents;

    #pragma warning restore 0649
    #endregion

    Material _material;
    Material material {
        get {
            if(_material == null) {
                _material = new Material(shader);
            }
            return _material;
        }
    }

    void Awake() {
        instance = this;
        // Starts disabled unless a run is already in progress, so the blit happens only while the
        // effect is running.
        if(!running) enabled = false;
    }

    Vector2 dir = new Vector2(0, 1);

    /// <summary>
    /// This is static, so the progress belongs to the running effect rather than to any one
    /// instance.
    /// </summary>
    static float effectProgress = 0.0f;
    void OnRenderImage(RenderTexture source, RenderTexture destination) {

        material.SetFloat("_ShipXDir", dir.x);
        material.SetFloat("_ShipYDir", dir.y);

        material.SetFloat("_WarpFrac", effectProgress);

        Graphics.Blit(source, destination, material);
    }

    public YieldInstruction DoEffect(Vector2 shipDir, Action onMiddle = null) {
        // Being enabled marks a run in progress, so a second call during a run throws.
        if(enabled) throw new Exception("Allready running!");
        dir = shipDir;
        return Coroutines.Run(RunEffect(onMiddle));
    }

    static bool running = false;
    /// <summary>
    /// Both ramps last lerpTime, so the whole effect takes twice lerpTime. The fraction is set to
    /// exactly 1 and then 0 after each ramp, so the shader always sees the end values.
    /// </summary>
    IEnumerator RunEffect(Action onMiddle) {
        instance.enabled = true;
        running = true;
        var t = new Timer(lerpTime, true);
        while (t) {
            effectProgress = t.progress;
            yield return null;
        }
        effectProgress = 1.0f;
        if(onMiddle != null)
            onMiddle();

        t = new Timer(lerpTime, true);
        while (t) {
            // Negated because we are going back to normal
            effectProgress = 1f - t.progress;
            yield return null;
        }
        effectProgress = 0.0f;
        running = false;
        // The Unity null check skips disabling if the instance was destroyed during the run.
        if(instance)
            instance.enabled = false;
    }

    void OnDisable() {
        if (material != null) {
            DestroyImmediate(_material);
        }
    }
}
