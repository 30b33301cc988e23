/// <summary>
/// Selection rings kept around the selected target on the screen; the rings are its children.
/// </summary>
public class SimpleSelectionRingsUI : TargetIndicationUI {
}
