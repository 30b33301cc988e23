/*
 * Provides a static material for GL drawing, built on first access from inline shader source that
 * blends vertex colors by alpha.
 */
using UnityEngine;

using Math = P31RestKit.Math;

using System;
using Swizzle;

public class ResourceCollectionUI : MonoBehaviour {

    private const string shaderTextOld = "\nShader \"Hidden/GUIVTX\" \n{\n\tSubShader \n\t{\n\t\tBindChannels { Bind \"Vertex\", vertex Bind \"Color\", color } \n\t\tBlend SrcAlpha OneMinusSrcAlpha\n\t\tPass { SetTexture [_] { combine primary } }\n\t}\n}";

    private static Material _mat;
    /// <summary>
    /// This matches JourneyOverview's material except that it keeps the default depth writing and
    /// testing, so scene geometry can hide shapes drawn with it.
    /// </summary>
    public static Material mat {
        get {
            if (_mat == null) {
                _mat = new Material(shaderTextOld);
            }
            return _mat;
        }
    }

    [SerializeField]
    CameraEvents cameraEvents;

    void Start ()
    {
    }

    void OnDestroy() {
    }

    void OnPostRender() {
    }
}
