/// <summary>
/// Finds the GameCameraLayer and CameraEvents on the object tagged CameraSystem on first read and
/// keeps them, looking each up again whenever its field is null.
/// </summary>
public class CameraHub {
    private GameCameraLayer gameLayer;
    public CameraEvents events;

    public GameCameraLayer GameLayer {
        get {
            if (gameLayer == null) {
                gameLayer = Hierarchy.GetComponentWithTag<GameCameraLayer>("CameraSystem");
            }
            return gameLayer;
        }
    }

    public CameraEvents Events {
        get {
            return events != null ? events : (events = Hierarchy.GetComponentWithTag<CameraEvents>("CameraSystem"));	
        }
    }
}
