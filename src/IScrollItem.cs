/// <summary>
/// Told when its scroll item is selected or deselected.
/// </summary>
public interface IScrollItem {
	void DidSelect();
	void DidDeselect(bool animated);
}
