/*
 * Options for enabling an object before playing and disabling it afterwards; the disable values
 * use Direction's signs, -1 for reverse and 1 for forward.
 */
using UnityEngine;
namespace AnimationOrTween {
	public enum DisableCondition {
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum EnableCondition {
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
