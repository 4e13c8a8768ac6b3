using System.Collections.Generic;

/// <summary>
/// A shop row: a Single group is its descriptor alone, a Multiple group opens into its children.
/// </summary>
[System.Serializable]
public class ShopUpgradeItemGroup {
	public enum ItemGroupType {
		Single,
		Multiple
	}

	public string key;
	public ItemGroupType type;
	/// <summary>
	/// The item with the group's key.
	/// </summary>
	public ShopUpgradeItem descriptor;
	public List<ShopUpgradeItem> children = new List<ShopUpgradeItem>();

	public string Title() {
		return descriptor.Title();
	}

	/// <summary>
	/// The mean of the children's progress.
	/// </summary>
	public float Progress() {
		float progress = 0;
		foreach (ShopUpgradeItem child in children) {
			progress += child.Progress();
		}
		return progress / children.Count;
	}
}
