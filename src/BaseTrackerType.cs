/*
 * Serializable BaseTracker type selector that PatchUnlockable uses to choose its tracker class.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseTrackerType : SerializedType<BaseTracker> {
	
}
