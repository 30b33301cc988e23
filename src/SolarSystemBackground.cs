/*
 * Each frame, shows or hides all child objects to match whether the current solar system object
 * exists and is active. Whenever the spawner reports a new system, the nebula is reseeded from
 * that system's owner ID.
 */
using UnityEngine;


public class SolarSystemBackground : MonoBehaviour {
    [SerializeField]
    NebulaCustomizer nebula;
    [SerializeField]
    SolarSystemSpawner spawner;

	void Start () {
        spawner.SolarSystemSpawned += delegate (SolarSystemData system, string ownerID) {
            // The seed is the owner ID's hash, so systems with equal owner IDs get the same nebula
            // data. ownerID must not be null here.
            nebula.SetNebulaData(ownerID.GetHashCode());
        };
	}

    void Update() {
        SolarSystemHandle solarSystem = Hub.SolarSystem.Instance;
        if(solarSystem == null || solarSystem.solarSystemObject == null || solarSystem.solarSystemObject.activeInHierarchy == false) {
            foreach(Transform t in transform) {
                t.gameObject.SetActive(false);
            }
        } else {
            foreach(Transform t in transform) {
                t.gameObject.SetActive(true);
            }
        }
    }
}
