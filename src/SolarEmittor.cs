/*
 * Power falls linearly from full at the emitter to zero at range, and it is zero beyond. For
 * example, range 10, power 10 and distance 4 give 10 × (1 − 0.4) = 6.
 */
using UnityEngine;

public class SolarEmittor : MonoBehaviour
{
    [SerializeField] private float range = 10;
    [SerializeField] private float power = 10;

    private Transform trans;

    private void Awake()
    {
        trans = transform;
    }

    public float GetSolarPower(Vector3 position)
    {
        Vector3 vec = (trans.position - position);
        float sqrDistance = vec.sqrMagnitude;

        // Comparing squared values skips the square root for anything out of range.
        if (sqrDistance > range * range)
            return 0;

        float distance = Mathf.Sqrt(sqrDistance);
        float gradient = distance / range;
        float powerRatio = 1 - gradient;

        return power * powerRatio;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0, 0, 1, 0.1f);
        Gizmos.DrawSphere(transform.position, range);
    }
}
