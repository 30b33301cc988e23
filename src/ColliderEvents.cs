using System;
using UnityEngine;

/// <summary>
/// Passes on the trigger entries of the collider on its object.
/// </summary>
public class ColliderEvents : MonoBehaviour
{
    public event Action<GameObject> onTriggerEnter = other => { };

    private void OnTriggerEnter(Collider other)
    {
        onTriggerEnter(other.gameObject);
    }
}
