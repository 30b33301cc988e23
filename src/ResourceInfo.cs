using UnityEngine;

/// <summary>
/// The element that shows which resource a cargo bar holds; its icon and name are set in the scene.
/// </summary>
public class ResourceInfo : MonoBehaviour {
}
