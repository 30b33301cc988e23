using UnityEngine;

/// <summary>
/// Unlockable that is also reported to BraroLin: a set ChallengeId posts ChallengeScore to that
/// challenge once unlocked.
/// </summary>
public abstract class BraroLinUnlockable : ScriptableObject, IUnlockable {

	public string ChallengeId;
	public int ChallengeScore;

	public abstract int UId { get; }
	public abstract bool StartsLocked { get; }
}
