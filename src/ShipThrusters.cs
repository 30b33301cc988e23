/*
 * Drives the ship's exhaust visuals from ShipEngine state in a per-frame coroutine that runs while
 * the component is enabled. Each frame it eases a smoothed copy of the engine force toward the
 * current value. That smoothed force sets the main thruster's emission, size and light, and
 * decides which directional sub-thrusters fire and where their shared light sits. The coroutine
 * also toggles the flare and solar charging effect, and switches exhaust color between solar and
 * fuel, with a one-off burst on the switch to fuel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SLinq;
using Swizzle;
using UnityEngine;

public class ShipThrusters : MonoBehaviour
{
    [Serializable]
    public class ThrusterData
    {
        public ParticleEmitter particleEmittor;
        public ParticleRenderer particleRenderer;
        public Transform emittorTransform;
        public float maxSize = 1f;
        public float minSize = 0.2f;
    }

    [SerializeField] ShipEngine engine;
    [SerializeField] ResourceCollector collector;
    [SerializeField] Light mainLight;
    [SerializeField] ParticleSystem mainThruster;
    [SerializeField] ParticleSystem FuelSwitchParticles;
    [SerializeField] ParticleSystem SolarEnergyCharging;
    [SerializeField] ParticleSystem mainThrusterFlare;
    [SerializeField] float mainLightIntensity = 10f;
    [SerializeField] Light subLight;
    [SerializeField] float subLightIntensity = 10f;
    [SerializeField] ThrusterData[] subThrusters;
    [SerializeField] Color solarThrusterColor;
    [SerializeField] Color fuelThrusterColor;
    [SerializeField] GameObject solarChargeEffect;
    [SerializeField] bool FuelSwitch;
    Transform mainLightTrans;
    Transform subLightTrans;

    void OnEnable()
    {
        // Started by name, so OnDisable can stop it with the same string.
        StartCoroutine("ManageThrusters");
    }

    void OnDisable()
    {
        StopCoroutine("ManageThrusters");
    }

    IEnumerator ManageThrusters()
    {
        mainLightTrans = mainLight.transform;
        subLightTrans = subLight.transform;
        var engineForce = engine.thrusterForce.x0y();

        while (true)
        {

            // Moves at most 100 units per second, so sudden thrust changes fade in and out; from
            // 50 to 0 takes half a second.
            engineForce = Vector3.MoveTowards(engineForce, engine.thrusterForce.x0y(), 100f * Time.deltaTime);

            SetMainThruster(engineForce, mainLight, mainLightTrans, mainLightIntensity);
            SetThrusterParticles(engineForce, subThrusters, subLight, subLightTrans, subLightIntensity);

            if (mainThrusterFlare != null)
                mainThrusterFlare.enableEmission = engine.thrusterForce != Vector2.zero;

            // Shown only while solar progress is under 0.95 and a Solar body is within the
            // collector's reach.
            if (collector != null && solarChargeEffect != null)
                solarChargeEffect.SetActive(engine.Energy.SolarProgress < 0.95f &&
                    collector.bodiesInReach.Any((b) => b.resourceType == ResourceType.Solar));

            yield return null;
        }
    }

    void SetMainThruster(Vector3 engineForce, Light light, Transform lightTrans, float lightIntensity)
    {
        // Emission follows the smoothed force, so the plume lingers briefly after thrust stops.
        mainThruster.enableEmission = engineForce.magnitude > 0.5f;
        // Size follows live particle count: 30 particles with intensity 10 gives 3, capped at 6.
        mainThruster.startSize = Mathf.Clamp(mainThruster.particleCount / lightIntensity, 0f, 6f);
        mainLight.intensity = mainThruster.particleCount / lightIntensity;
        light.enabled = light.intensity > 0.1f;

        // Solar color is used when there is no power source or any solar power; otherwise fuel
        // color is used and the switch burst is triggered.
        if (engine.energy == null || engine.energy.SolarPower > 0f)
        {
            if (mainThrusterFlare != null)
                mainThrusterFlare.startColor = solarThrusterColor;
            mainThruster.startColor = solarThrusterColor;
            // Clearing the flag lets the next switch to fuel emit the burst again.
            FuelSwitch = false;
        }
        else
        {
            if (mainThrusterFlare != null)
                mainThrusterFlare.startColor = fuelThrusterColor;
            mainThruster.startColor = fuelThrusterColor;
            showFuelSwitchEffect();
        }
    }

    void SetThrusterParticles(Vector3 engineForce, IEnumerable<ThrusterData> thrusters, Light light, Transform lightTrans, float lightIntensity)
    {
        Bounds bounds = Math.GetEmptyBox();

        int particlesSum = 0;
        foreach (var thruster in thrusters)
        {
            var emitDir = thruster.emittorTransform.forward;
            var force = Vector3.Project(engineForce, emitDir);
            // Only emitters facing against the push fire. Any force component along an emitter's
            // own forward is zeroed.
            if (Vector3.Dot(force, emitDir) >= 0f) force = Vector3.zero;

            var magnitude = force.magnitude;
            // Example: a projected 50 with maxThrust 100 gives 0.5, so size lands midway between
            // 0.2 and 1, at 0.6.
            var fraction = Mathf.Clamp01(magnitude / engine.maxThrust);

            // Below 5% of full thrust the emitter stops.
            thruster.particleEmittor.emit = fraction > 0.05f;
            var size = Mathf.Lerp(thruster.minSize, thruster.maxSize, fraction);

            thruster.particleEmittor.maxSize = size;
            thruster.particleEmittor.minSize = size;

            // Only emitters with live particles widen the bounds, so the light sits among visible
            // exhaust.
            if (thruster.particleEmittor.particleCount > 0)
            {
                bounds.Encapsulate(thruster.particleRenderer.bounds);
            }
            particlesSum += thruster.particleEmittor.particleCount;
        }
        // Brightness follows total particles: 20 particles with intensity 10 gives 2.
        light.intensity = particlesSum / lightIntensity;
        light.enabled = light.intensity > 0.1f;

        if (light.enabled)
            lightTrans.position = bounds.center;
    }

    void showFuelSwitchEffect()
    {
        // The flag limits the burst to one particle per change to fuel, rather than one every
        // frame.
        if (FuelSwitch == false)
            FuelSwitchParticles.Emit(1);

        FuelSwitch = true;
    }
}
