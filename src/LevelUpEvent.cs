/// <summary>
/// Immutable message that carries the level reached.
/// </summary>
public class LevelUpEvent {
    public readonly int newLevel;

    public LevelUpEvent(int newLevel) {
        this.newLevel = newLevel;
    }
}
