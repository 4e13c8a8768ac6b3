using System.Collections.Generic;

/// <summary>
/// An action that the tutorial asks of the scene, named by eventKey, with its arguments in table.
/// </summary>
public class TutorialActionEvent : GameEvent {
	public string eventKey;
	public List<ActionKeyPair> table = new List<ActionKeyPair>();
}
