using System;

/// <summary>
/// Watches one kind of progress for a patch. Counting trackers report each step through
/// AddValue; polling trackers report the whole amount through SetValue.
/// </summary>
public abstract class BaseTracker {

	public event Action<float> OnAddValue = delegate { };
	public event Action<float> OnSetValue = delegate { };

	public abstract void StartTracking();

	protected void AddValue(float change) {
		OnAddValue(change);
	}

	protected void SetValue(float value) {
		OnSetValue(value);
	}
}
