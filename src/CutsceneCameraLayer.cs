/// <summary>
/// The layer over the game's camera layer that cutscenes take the camera with. Cross-faded to null,
/// it lets the game layer show.
/// </summary>
public class CutsceneCameraLayer : CameraLayer {
}
