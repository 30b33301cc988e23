/*
 * Lets the Escape key click this object by sending it OnClick, unless something else lies over the
 * centre of its collider.
 */
using UnityEngine;

public class BackKeyButtonNavigator : MonoBehaviour
{
    private bool IsObstructed
    {
        get
        {
            UICollider collider = GetComponent<UICollider>();
            if(collider == null)
                return false;

            UICanvas canvas = gameObject.GetComponentInParents<UICanvas>();
            
            Vector2 center = canvas.WorldPosToScreenPos(transform.TransformPoint(collider.Bounds.center));

            RaycastHit hit;
            // A hit on another object means the button is covered; having no collider or getting
            // no hit both count as clear.
            if(UICamera.Raycast(center, out hit))
                return hit.collider.gameObject != gameObject;

            return false;
        }
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && !IsObstructed)
            SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
