/*
 * An empty class with no fields or methods, so it carries no data.
 */
using UnityEngine;

public class GameInstantiatedEvent {

}
