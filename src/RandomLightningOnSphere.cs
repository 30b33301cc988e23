/*
 * Drives lightning flashes in this object's material. Each flash starts at a random point on the
 * scaled surface with a random radius, then fades over a random duration while following the
 * object's rotation. The next flash starts as soon as the previous one ends.
 */
using UnityEngine;

public class RandomLightningOnSphere : MonoBehaviour 
{
    private bool dolightning;

    [SerializeField]
    private float lightningMinRadius = 2f;

    [SerializeField]
    private float lightningMaxRadius = 3f;

    [SerializeField]
    private float lightningMinDuration = 0.5f;

    [SerializeField]
    private float lightningMaxDuration = 1.5f;

    private float lightningTimer = 1f;

    [SerializeField]
    private float lightningIntensity = 2f;

    private Vector3 lightningPos = Vector3.zero;

    private void Awake()
    {
        lightningTimer = Random.Range(lightningMinDuration, lightningMaxDuration);
    }

    private void Update()
    {
        if (!dolightning)
        {
            dolightning = true;
            lightningPos = this.GetStartingPoint();
            // renderer.material gives this renderer its own material instance, so these shader
            // values affect only this object.
            renderer.material.SetVector("_LightningPos", lightningPos);

            renderer.material.SetFloat("_LightningRadius", Random.Range(lightningMinRadius, lightningMaxRadius));
        }

        // Intensity falls linearly with the timer: a duration of 1.5 with lightningIntensity 2
        // starts near 3 and reaches 0 when the flash ends.
        if (dolightning)
        {
            // Need to rotate the lightning position
            Vector3 rotLightningPos = this.RotateVectorAround(lightningPos, this.transform.position);
            renderer.material.SetVector("_LightningPos", rotLightningPos);

            // Count down our timer as the lightning flashes
            lightningTimer -=Time.deltaTime;

            // this flashes the lightning with a decreasing intensity
            renderer.material.SetFloat("_LightningIntensity", lightningTimer * lightningIntensity);

            // When our timer is over, we stop lightning
            if (lightningTimer < 0f)
            {
                dolightning = false;
                lightningTimer = Random.Range(lightningMinDuration, lightningMaxDuration);
            }
        }
    }

    private Vector3 GetStartingPoint()
    {
        Vector3 startPoint = Random.onUnitSphere;
        // Each axis of the unit direction is stretched by the world scale, so a scale of (4,4,4)
        // puts the point 4 units from the centre.
        Vector3 extendPos = Vector3.Scale(this.transform.lossyScale, startPoint);
        return this.transform.position + extendPos;
    }

    private Vector3 RotateVectorAround(Vector3 point, Vector3 origin)
    {
        Vector3 dir = point - origin;
        // Rotating the stored, unrotated point by the full current angles each frame keeps the
        // flash on the turning surface without piling up rotations.
        dir = Quaternion.Euler(this.transform.eulerAngles) * dir;

        return origin + dir;
    }
}
