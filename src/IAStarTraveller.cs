/*
 * Anything that moves through the A* graph, described by an integer of travel layers.
 */
using UnityEngine;

public interface IAStarTraveller {
    int travelLayers {
        get;
        set;
    }
}
