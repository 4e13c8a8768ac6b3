/// <summary>
/// Fired by LoadingManager finishDuration seconds after LoadingFinishStart, once loading is fully
/// over.
/// </summary>
public class LoadingFinishEnd : GameEvent {
}
