using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's scene is one for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and no saved data.
/// </summary>
public abstract class SceneTest {
	protected DemoScene scene;

	protected SceneTest() {
		Host.Clear();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "potion-tests");
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Builds the start's scene and runs frames until loading has ended.
	/// </summary>
	protected void Load() {
		scene = DemoScene.Build();
		Program.RunFrames(1.1f);
	}

	protected static T[] All<T>() where T : Object {
		return Object.FindObjectsOfType<T>();
	}
}
