using UnityEngine;

/// <summary>
/// Simple script that rotates an object randomly at runtime. Just to ensure the background icons
/// don't look the same
/// </summary>
public class GalaxyMapRandomRotator : MonoBehaviour
{
    protected void Awake()
    {
        // Spins only around the local Z axis by a random 0 to 360 degrees, once when the object
        // wakes.
        transform.localRotation = Quaternion.AngleAxis(Random.value * 360f, Vector3.forward);
    }
}
