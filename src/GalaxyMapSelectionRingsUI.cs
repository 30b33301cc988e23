using UnityEngine;

/// <summary>
/// A class for animating the selection rings only when they are made visible.
/// </summary>
public class GalaxyMapSelectionRingsUI : SimpleSelectionRingsUI
{
    [SerializeField]
    protected Animator ringAnimator;

    protected void OnEnable()
    {
        // Base setup runs before the handler is added and the first trigger fires.
        base.OnEnable();
        onTargetAssigned += OnTargetAssigned;

        AnimateRings();
    }

    protected void OnDisable()
    {
        onTargetAssigned -= OnTargetAssigned;
    }

    private void OnTargetAssigned(Transform target)
    {
        AnimateRings();
    }

    protected void AnimateRings()
    {
        // The trigger is sent only while this and the animator are active, so assigning a target
        // while hidden plays nothing.
        if(enabled && gameObject.activeInHierarchy && ringAnimator.gameObject.activeInHierarchy)
            ringAnimator.SetTrigger("Animate");
    }
}
