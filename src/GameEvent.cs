/// <summary>
/// The base of the events that EventManager sends; listeners subscribe to a type.
/// </summary>
public class GameEvent {
}
