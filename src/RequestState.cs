/// <summary>
/// WebRequest states
/// </summary>
public enum RequestState {
    /// <summary>
    /// Idle is the zero default for new requests.
    /// </summary>
    IDLE,
    PENDING,
    PAUSED,
    CANCELLED,
    DONE,
}
