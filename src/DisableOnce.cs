using UnityEngine;

/// <summary>
/// Disables the game object when enabled for the first time ever.
/// </summary>
public class DisableOnce : MonoBehaviour {
    /// <summary>
    /// An instance field, so "first time" counts per component instance and resets whenever it is
    /// created again.
    /// </summary>
    private bool done;
    void OnEnable()
    {
        if (!done)
        {
            gameObject.SetActive(false);
            done = true;
        }
    }
}
