// The start: it plays Unity's part. It loads the scene of DemoScene with a new player's saved data, runs
// frames until loading ends, then taps a venue, opens the shop, buys an upgrade and goes back, printing
// a line a step.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program {
	public static void RunFrames(float seconds) {
		// Each step is 1/60 of a second, so RunFrames(1.2f) runs about 72 frames.
		for (float time = 0; time < seconds; time += 1 / 60f) {
			Host.RunFrame();
		}
	}

	public static string[] Rows(DemoScene scene) {
		// Lists the keys of the active ShopItems under the panel, in hierarchy order; inactive
		// rows are skipped.
		return scene.shopPanel.GetComponentsInChildren<ShopItem>().Select(row => row.key).ToArray();
	}

	public static int Main() {
		Application.persistentDataPath = Directory.CreateTempSubdirectory("potion-start").FullName;
		// These values are stored before Build, so the scene wakes with a player who has 1000
		// coins, one venue unlocked and 31 days at venue 0.
		PlayerPrefs.SetInt("COINS", 1000);
		PlayerPrefs.SetInt("VENUES_UNLOCKED", 1);
		PlayerPrefs.SetInt("VENUE0_DAYS", 31);

		DemoScene scene = DemoScene.Build();
		bool loaded = false;
		// The listener is added before any frame runs, since LoadingFinishEnd fires only after the
		// bundles, the Load calls and finishDuration. The loop gives up after 600 frames, which is
		// 10 seconds at 60 frames a second.
		EventManager.Instance.AddListener<LoadingFinishEnd>(end => loaded = true);
		int frames = 0;
		for (; !loaded && frames < 600; frames++) {
			Host.RunFrame();
		}
		Console.WriteLine("loaded: " + loaded + " after " + frames + " frames; table " + scene.tableManager.GetComponentsInChildren<SpriteRenderer>()[0].sprite.name
			+ ", venue background " + scene.venueManager.backgroundImage.sprite.name + ", " + (scene.venueManager.transform.childCount - 2) + " decorations");
		foreach (MapVenue venue in UnityEngine.Object.FindObjectsOfType<MapVenue>()) {
			MapVenueLabel label = UnityEngine.Object.FindObjectsOfType<MapVenueLabel>().First(l => l.mapVenue == venue);
			Animator animator = label.GetComponent<Animator>();
			Console.WriteLine("venue " + venue.venueIndex + " at " + venue.transform.position + ", sprite " + venue.GetComponent<SpriteRenderer>().sprite.name
				+ ", label '" + label.nameText.text + "' " + string.Join(" ", new[] { "ShowName", "ShowProgress", "ShowBoost", "ShowLock" }.Where(animator.GetBool)));
		}
		Console.WriteLine("map sprites: " + string.Join(", ", scene.map.GetComponentsInChildren<MapSprite>().Select(s => s.spriteRenderer.sprite.name + " at " + s.transform.position)));

		Console.WriteLine("top frame before the tap: " + scene.frameManager.CurrentFrame.Identifier);
		UnityEngine.Object.FindObjectsOfType<MapVenue>().First(v => v.venueIndex == 0).OnPointerClick(new PointerEventData());
		Console.WriteLine("tap on venue 0: top frame " + scene.frameManager.CurrentFrame.Identifier + ", blur shown " + scene.blur.blurImage.gameObject.activeSelf);

		scene.frameManager.ShowFrame(scene.shopFrame);
		scene.shopFrame.SetCategory(ShopItemCategory.Items, -1);
		RunFrames(1.2f);
		Console.WriteLine("shop on Items: top frame " + scene.frameManager.CurrentFrame.Identifier + ", rows " + string.Join(", ", Rows(scene)));

		// Picks the first row that is a group, meaning it has child rows to expand.
		ShopItem group = scene.shopPanel.GetComponentsInChildren<ShopItem>().First(row => row.type == ShopItem.ShopItemType.Multiple);
		group.DidPressExpandButton();
		RunFrames(0.5f);
		Console.WriteLine("expand " + group.key + ": rows " + string.Join(", ", Rows(scene)));

		// Selects the first child row that the group opened.
		ShopItem item = group.expansionChildren[0];
		item.DidPressExpandButton();
		Console.WriteLine("select " + item.key + ": price " + scene.upgradePanel.priceText.text + ", can buy " + scene.upgradePanel.buyButton.interactable);

		int coins = PlayerData.Instance.CurrentCoins, level = PlayerData.Instance.LevelForKey(item.key);
		scene.upgradePanel.DidPressBuy();
		Console.WriteLine("buy " + item.key + ": coins " + coins + " -> " + PlayerData.Instance.CurrentCoins + ", level " + level + " -> " + PlayerData.Instance.LevelForKey(item.key));

		scene.shopFrame.DidPressBack();
		Console.WriteLine("back: top frame " + scene.frameManager.CurrentFrame.Identifier + ", shop shown " + scene.shopFrame.gameObject.activeSelf);
		// Returns exit code 0 only if loading finished and the purchase took exactly 100 coins;
		// otherwise it returns 1.
		return loaded && PlayerData.Instance.CurrentCoins == coins - 100 ? 0 : 1;
	}
}
