using UnityEngine;
using System.Collections.Generic;

public class ShopItemList : ScriptableObject {
	public List<ShopUpgradeItemGroup> upgradeGroups = new List<ShopUpgradeItemGroup>();

	public ShopUpgradeItemGroup GroupForKey(string key) {
		return upgradeGroups.Find(group => group.key == key);
	}

	/// <summary>
	/// A group's descriptor or a group's child with that key; null when none has it.
	/// </summary>
	public ShopUpgradeItem ItemForKey(string key) {
		foreach (ShopUpgradeItemGroup group in upgradeGroups) {
			if (group.descriptor.key == key) {
				return group.descriptor;
			}
			ShopUpgradeItem child = group.children.Find(item => item.key == key);
			if (child != null) {
				return child;
			}
		}
		return null;
	}
}
