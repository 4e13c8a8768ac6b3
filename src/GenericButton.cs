using UnityEngine;

/// <summary>
/// Names the kind of button it is on, such as "MAP_VENUE_" and the venue's unlock key.
/// </summary>
public class GenericButton : MonoBehaviour {
	public string category;
}
