/*
 * Patch definition asset whose asset name is its save key. StartTracking creates one tracker of
 * the selected type and wires its add and set callbacks into the saved progress, which only
 * changes while the patch is locked. Reaching RequiredAmount calls Unlock, which clears Active, so
 * later tracker events are ignored.
 */
using System;
using UnityEngine;


[Serializable] 
public class PatchUnlockable : BraroLinUnlockable {

	public SerializedString Title;
	public SerializedString Description;
	public string SpriteName;

	public BaseTrackerType Type = new BaseTrackerType();
	public string LocKeyToReplace = "amount";
	public float RequiredAmount;

	private BaseTracker tracker;


	/// <summary>
	/// Creates the instance.
	/// </summary>
	public static PatchUnlockable Create() {
		return ScriptableObject.CreateInstance<PatchUnlockable>();
	}

	public System.Type TrackerType {
		get {
			return this.Type.SelectedType;
		}
	}

	public string PatchId {
		get {
			return this.name;
		}
	}
	public override int UId {
		get {
			return GetInstanceID();
		}
	}

	public override bool StartsLocked {
		get {
			return true;
		}
	}

	public float Progress {
		get {
			// Fraction of the requirement reached: saved progress 3 with RequiredAmount 10 gives
			// 0.3; values past the requirement clamp to 1.
			return Mathf.Clamp01(InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(PatchId).Progress / RequiredAmount);
		}
	}

	public void StartTracking() {
		// The null check keeps repeated StartTracking calls from creating extra trackers or
		// subscribing twice.
		if (tracker == null) {
			tracker = (BaseTracker)Activator.CreateInstance(Type.SelectedType);
			tracker.OnAddValue += OnTracked;
			tracker.OnSetValue += OnSet;
			tracker.StartTracking();
		}
	}
	

	/// <summary>
	/// Adds a change to the saved progress: 9 plus 1 reaches 10 against RequiredAmount 10 and
	/// unlocks.
	/// </summary>
	void OnTracked(float change) {
		if (this.IsLocked()) {
			var patch = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(PatchId);
			patch.Progress += change;
			if (patch.Progress >= RequiredAmount) {
				this.Unlock();
			}
		}
	}

	/// <summary>
	/// Replaces the saved progress with an absolute value, such as a polled total, instead of
	/// adding to it.
	/// </summary>
	void OnSet(float value) {
		if (this.IsLocked()) {
			var patch = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(PatchId);
			patch.Progress = value;
			if (patch.Progress >= RequiredAmount) {
				this.Unlock();
			}
		}
	}

}
