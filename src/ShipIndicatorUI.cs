/*
 * Draws a square reticle around the ship after each camera render. It fades in while the flight
 * camera is in overview mode and fades out otherwise. The camera behaviour is found by tag in
 * Start, and the render hook is held from Start until OnDestroy.
 */
using UnityEngine;

using Swizzle;
using Math = P31RestKit.Math;
using System;

/// Draws a small indicator to show information about the ship and its status

public class ShipIndicatorUI : MonoBehaviour {
    const float FADE_SPEED = 1.0f;
    const float SIZE = 23f;

    const float DOT_WIDTH = 8f;
    const float DOT_LENGHT = 20f;
    const int NUM_DOTS = 2;

    [SerializeField]
    Material lineMaterial;

    [SerializeField]
    Color color;
    
    FlightCameraBehaviour flightCameraBehaviour;

    void Start() {
        flightCameraBehaviour = Hierarchy.GetComponentWithTag<FlightCameraBehaviour>();
        Hub.Camera.Events.onPostRender += OnPostRender;
    }

    void OnDestroy() {
        Hub.Camera.Events.onPostRender -= OnPostRender;
    }

    float alpha;
    void OnPostRender() {
        if(Hub.Ship.Instance == null ||
           Hub.Ship.Instance.shipObject == null ||
           Hub.Ship.Instance.shipObject.activeInHierarchy == false) {
            return;
        }
        
        ShipPhysics body = Hub.Ship.Instance.shipPhysics;
        Vector2 position = body.interpolatedPosition;

        // Unscaled time keeps the fade at one unit per second even when the game's time scale is
        // slowed or paused, so a full fade takes one second.
        alpha = Mathf.MoveTowards(alpha, flightCameraBehaviour.OverviewMode ? 1f : 0f, FADE_SPEED * Time.unscaledDeltaTime);
        if(alpha > 0f) {
            lineMaterial.SetPass(0);
            // The color's own alpha is multiplied by the fade, so the reticle disappears smoothly
            // rather than popping off.
            GLUtils.DrawSquareReticle(position, new Vector2(SIZE, SIZE), DOT_WIDTH, DOT_LENGHT, new Color(color.r, color.g, color.b, color.a * alpha));
        }
    }
}
