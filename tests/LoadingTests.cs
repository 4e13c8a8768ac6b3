/*
 * Checks the start-up load: building the demo scene, running frames, and what the loader, venue
 * manager and table manager place once their asset bundles arrive. Most tests call Load, which
 * builds the scene and runs 1.1 seconds of frames so that loading has ended. The first test
 * instead steps one frame and then more, so the start and end events can be told apart.
 * PlayerPrefs set before Load pick which levels and bundles get loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Lanretor.AssetLoader;
using Xunit;

public class LoadingTests : SceneTest {
	[Fact]
	public void LoaderLoadsTheBundlesCallsLoadThenFiresStartAndEnd() {
		scene = DemoScene.Build();
		List<string> fired = new List<string>();
		EventManager.Instance.AddListener<LoadingFinishStart>(start => fired.Add("start " + scene.tableManager.GetComponentsInChildren<SpriteRenderer>()[0].sprite.name));
		EventManager.Instance.AddListener<LoadingFinishEnd>(end => fired.Add("end"));

		// One frame is enough for the start event, and the tables already carry their sprites by
		// then. The save file only appears after further frames, once the end event has fired.
		Host.RunFrame();
		Assert.Equal(new[] { "start mixing_table_0" }, fired);
		Assert.NotNull(AssetLoader.Instance.ObjectForKey<Sprite>("venue0_door", typeof(Sprite)));
		Assert.False(File.Exists(SaveFile));

		Program.RunFrames(1.1f);
		Assert.Equal(new[] { "start mixing_table_0", "end" }, fired);
		Assert.True(File.Exists(SaveFile));
	}

	[Theory]
	[InlineData(1, 0)]
	[InlineData(0, 1)]
	public void AdEventCallerDoesNotSaveWhenAnAdIsDueOrAdsAreOff(int showLevelAd, int adsDisabled) {
		// Each case turns on just one of the two flags. Either one alone is expected to leave the
		// save file unwritten after loading ends.
		PlayerPrefs.SetInt("SHOW_LEVEL_AD", showLevelAd);
		PlayerPrefs.SetInt("ADS_DISABLED", adsDisabled);
		Load();

		Assert.False(File.Exists(SaveFile));
	}

	[Fact]
	public void VenueManagerLoadsItsLevelsBackgroundParticlesAndMusic() {
		Load();

		// The venue name is listed twice, and both the door and the background come from it.
		Assert.Equal(new[] { "venue0", "venue0" }, scene.venueManager.AssetsToLoad());
		SpriteRenderer door = scene.venueManager.GetComponentsInChildren<SpriteRenderer>().Single(s => s.name == "venue0_door");
		Assert.Equal("venue0_door", door.sprite.name);
		Assert.Equal(-490, door.sortingOrder);
		Assert.Equal(new Vector3(-3, 1), door.transform.localPosition);
		Assert.Equal("venue0_background", scene.venueManager.backgroundImage.sprite.name);
		Assert.Equal(-500, scene.venueManager.backgroundImage.sortingOrder);
		ParticleSystemRenderer[] particles = scene.venueManager.particlePlacement.GetComponentsInChildren<ParticleSystemRenderer>();
		Assert.Equal(new[] { -480, -480 }, particles.Select(p => p.sortingOrder));
		AudioSource music = BGMPlayer.Instance.bgmSource;
		Assert.Equal("harbour_theme", music.clip.name);
		Assert.True(music.loop);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void VenueManagerAddsOnlyHigherLevels() {
		Load();
		int placed = scene.venueManager.transform.childCount;

		// Loading again at unchanged levels adds no children and no second particle effect.
		scene.venueManager.Load();
		Assert.Equal(placed, scene.venueManager.transform.childCount);
		Assert.Equal(1, scene.venueManager.particlePlacement.childCount);

		PlayerPrefs.SetInt("TIP_VENUE0", 1);
		Assert.Contains("venue0_tips", scene.venueManager.AssetsToLoad());
		// The tips bundle is loaded by hand before the second Load, so the tip jar can be placed
		// at once.
		AssetLoader.Instance.LoadAssetBundle("venue0_tips", bundle => { });
		scene.venueManager.Load();
		Transform tipJar = scene.venueManager.transform.Find("venue0_tipjar");
		Assert.Equal(placed + 1, scene.venueManager.transform.childCount);
		Assert.Equal(15, tipJar.localRotation.eulerAngles.z);
		Assert.Equal(new Vector3(2, 2, 1), tipJar.localScale);

		// Dropping the tip level back to 0 leaves the jar that was already placed, and adds
		// nothing.
		PlayerPrefs.SetInt("TIP_VENUE0", 0);
		scene.venueManager.Load();
		Assert.Equal(placed + 1, scene.venueManager.transform.childCount);
	}

	[Fact]
	public void VenueManagerListsTheBackgroundOfAVenueWithoutDecorations() {
		Load();
		VenueList venues = scene.map.venueList;
		// Three copies of venue 1 are appended, so index 4 is one of them. Only its background
		// asset is expected in the list.
		venues.venues = venues.venues.Concat(Enumerable.Repeat(venues.venues[1], 3)).ToArray();
		PlayerPrefs.SetInt("VENUE_ACTIVE", 4);

		Assert.Equal(new[] { "venue1" }, scene.venueManager.AssetsToLoad());
	}

	[Fact]
	public void TableManagerLoadsTheTablesOfItsLevel() {
		// At table level 1 the level-1 sprites are expected, in child order, each with its own
		// sorting order.
		PlayerPrefs.SetInt("TABLE_LEVEL", 1);
		Load();

		Assert.Equal(new[] { "tables", "tables" }, scene.tableManager.AssetsToLoad());
		SpriteRenderer[] tables = scene.tableManager.GetComponentsInChildren<SpriteRenderer>();
		Assert.Equal(new[] { "mixing_table_1", "small_table_1" }, tables.Select(t => t.sprite.name));
		Assert.Equal(new[] { 140, 100 }, tables.Select(t => t.sortingOrder));
	}
}
