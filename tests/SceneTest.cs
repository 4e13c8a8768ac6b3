using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is one for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and no saved data.
/// </summary>
public abstract class SceneTest {
	protected DemoScene scene;

	protected static string SaveFile {
		get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
	}

	protected SceneTest() {
		Host.Clear();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "potion-tests");
		Directory.CreateDirectory(Application.persistentDataPath);
		File.Delete(SaveFile);
		PlayerPrefs.DeleteAll();
		ShopDisplayData.Instance.shownItems.Clear();
	}

	/// <summary>
	/// Builds the start's scene and runs frames until loading has ended.
	/// </summary>
	protected void Load() {
		scene = DemoScene.Build();
		Program.RunFrames(1.1f);
	}

	protected void OpenShop(ShopItemCategory category, int index) {
		scene.frameManager.ShowFrame(scene.shopFrame);
		scene.shopFrame.SetCategory(category, index);
		Program.RunFrames(1.1f);
	}

	protected ShopItem Row(string key) {
		return scene.shopPanel.GetComponentsInChildren<ShopItem>().Single(row => row.key == key);
	}

	protected string[] Rows() {
		return Program.Rows(scene);
	}

	protected static T[] All<T>() where T : Object {
		return Object.FindObjectsOfType<T>();
	}

	protected static MapVenue Venue(int index) {
		return All<MapVenue>().Single(venue => venue.venueIndex == index);
	}

	protected static MapVenueLabel Label(int index) {
		return All<MapVenueLabel>().Single(label => label.mapVenue.venueIndex == index);
	}

	protected static Animator LabelAnimator(int index) {
		return Label(index).GetComponent<Animator>();
	}

	/// <summary>
	/// The keys of the tutorial conditions fired from now on.
	/// </summary>
	protected static List<string> Conditions() {
		List<string> keys = new List<string>();
		EventManager.Instance.AddListener<TutorialConditionEvent>(condition => keys.Add(condition.key));
		return keys;
	}

	protected static void Tutorial(string eventKey, params string[] keysAndValues) {
		TutorialActionEvent action = new TutorialActionEvent { eventKey = eventKey };
		for (int i = 0; i < keysAndValues.Length; i += 2) {
			action.table.Add(new ActionKeyPair { key = keysAndValues[i], value = keysAndValues[i + 1] });
		}
		EventManager.Instance.TriggerEvent(action);
	}
}
