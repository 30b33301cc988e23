using UnityEngine;

public class UIAnimationSampleOnEnable : MonoBehaviour {

	[SerializeField] UITimedAnimation[] timedAnimations;
	[RangeAttribute(0, 1)] [SerializeField]	float sampleTime = 1f;

	/// <summary>
	/// Forces the animations to a fixed point on enable, by default their end state.
	/// </summary>
	void OnEnable() {
		// get animations from the game object if they're not set
		if (timedAnimations.Length == 0) {
			// An empty inspector array falls back to every UITimedAnimation below this object,
			// inactive ones included.
			timedAnimations = gameObject.GetComponentsInChildren<UITimedAnimation>(true);
		}

		for (int i = 0; i < timedAnimations.Length; i++) {
			timedAnimations[i].Sample(sampleTime);
		}
	}
}
