/// <summary>
/// Fired by LoadingManager after Load has been called on every IFrameLoad, as the finish animation
/// begins.
/// </summary>
public class LoadingFinishStart : GameEvent {
}
