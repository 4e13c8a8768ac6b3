using System.Collections.Generic;

/// <summary>
/// A part of the scene that loading prepares: its bundles are loaded, then Load is called.
/// </summary>
public interface IFrameLoad {
	void Load();
	List<string> AssetsToLoad();
}
