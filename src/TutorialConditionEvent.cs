/// <summary>
/// Tells the tutorial that a condition it may wait on has happened, such as "DID_PRESS_MAP_VENUE".
/// </summary>
public class TutorialConditionEvent : GameEvent {
	public string key;

	public TutorialConditionEvent(string key) {
		this.key = key;
	}
}
