/*
 * Object that moves over navigation meshes, adding to the A* traveller its current polygon and
 * mesh, an owner mesh, a position, activity and reachability flags, and its Unity object and
 * transform.
 */
using UnityEngine;


public interface INavigationEntity : IAStarTraveller {
    string objectName { get; }
    NavigationPolygon currentPolygon { get; set; }
    NavigationMesh currentMesh { get; set; }
    NavigationMesh ownerMesh { get; set; }
    Vector3 position { get; }
    bool isActive { get; set; }
    bool isReachable { get; set; }
    bool forceOnMesh { get; }
    GameObject connectedGameObject { get; }
    Transform connectedTransform { get; }
}
