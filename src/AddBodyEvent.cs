/// <summary>
/// Raised through GameEvents when the designer adds a body; Replaced tells that it took the place
/// of an existing one.
/// </summary>
public class AddBodyEvent {

	public readonly SystemBodyData Body;
	public readonly bool Replaced;

	public AddBodyEvent(SystemBodyData body, bool replaced) {
		Body = body;
		Replaced = replaced;
	}
}
