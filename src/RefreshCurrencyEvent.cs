/// <summary>
/// A GameEvent with no data; listeners subscribe to its type through EventManager.
/// </summary>
public class RefreshCurrencyEvent : GameEvent {
}
