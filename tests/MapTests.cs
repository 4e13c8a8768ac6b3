/*
 * Checks the map screen after loading: where venues, labels and map sprites are placed, and which
 * label animator flags follow from unlock, boost and goal data. It also covers how venue taps,
 * tutorial actions, shop purchases and events change the map. State comes either from PlayerPrefs
 * set before Load or from events triggered after it. Animations are checked by running frames for
 * set durations and then reading positions, scales, material values and playing state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : SceneTest {
	[Fact]
	public void LoadingFinishStartPlacesEachVenueAndMapSprite() {
		Load();

		// Two venues with their labels, and two map sprites, come from the loaded map data.
		Assert.Equal(2, All<MapVenue>().Length);
		Assert.Equal(new Vector3(-2, 1), Venue(0).transform.position);
		Assert.Equal(new Vector2(2.5f, 2), Venue(1).GetComponent<BoxCollider2D>().size);
		Assert.Equal("map_venue1", Venue(1).GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("MAP_VENUE_VENUE1", Venue(1).GetComponent<GenericButton>().category);
		Assert.Equal("Market", Label(1).nameText.text);
		Assert.Equal(new Vector3(3, 3.5f), Label(1).transform.position);

		MapSprite[] sprites = scene.map.GetComponentsInChildren<MapSprite>();
		Assert.Equal(new[] { "map_fog", "map_fog_small" }, sprites.Select(sprite => sprite.spriteRenderer.sprite.name));
		Assert.Equal(new Vector3(4, 1, 0.1f), sprites[1].transform.position);
	}

	[Fact]
	public void VenueLockBoostAndGoalProgressRules() {
		// With one venue unlocked, venue 0 is open and venue 1 is locked, which is what the label
		// flags below expect.
		PlayerPrefs.SetInt("VENUES_UNLOCKED", 1);
		PlayerPrefs.SetInt("VENUE0_BOOSTS_LEFT", 2);
		PlayerPrefs.SetInt("STATS_COINS_SPENT_UPGRADES", 1000);
		Load();

		// Unlocked and boosted: the boosted badge replaces the name.
		Assert.True(LabelAnimator(0).GetBool("ShowBoosted"));
		Assert.False(LabelAnimator(0).GetBool("ShowName"));
		Assert.False(LabelAnimator(0).GetBool("ShowLock"));
		Assert.Equal("2", Label(0).boostText.text);
		Assert.Equal(0, Venue(0).GetComponent<SpriteRenderer>().material.GetFloat("_Progress"));
		// Locked: the lock shows and the sprite stays sepia.
		Assert.True(LabelAnimator(1).GetBool("ShowLock"));
		Assert.False(LabelAnimator(1).GetBool("ShowProgress"));
		Assert.Equal(1, Venue(1).GetComponent<SpriteRenderer>().material.GetFloat("_Progress"));
		// 1000 of 500 is capped at 1; 1000 of 5000 is 0.2.
		Assert.Equal(1, Label(0).progressFill.fillAmount);
		Assert.Equal(0.2f, PlayerData.Instance.FloatForKey("VENUE1_GOAL_PROGRESS"));
	}

	[Fact]
	public void UnlockedVenueWithoutBoostsOffersTheBoost() {
		PlayerPrefs.SetInt("VENUES_UNLOCKED", 1);
		Load();

		Assert.True(LabelAnimator(0).GetBool("ShowBoost"));
		Assert.True(LabelAnimator(0).GetBool("ShowName"));
		Assert.False(LabelAnimator(0).GetBool("ShowBoosted"));
	}

	[Theory]
	[InlineData(29, 0)]
	[InlineData(30, 1)]
	public void LoadingFinishEndSetsTheShownFlagAfterThirtyDays(int days, int shown) {
		// At 29 days venue 1 stays unshown, and at 30 it is shown. Venue 0 is expected shown in
		// both cases, and venue 1's name flag is set either way.
		PlayerPrefs.SetInt("VENUE0_DAYS", days);
		Load();

		Assert.Equal(1, PlayerData.Instance.LevelForKey("VENUE0_ISSHOWN"));
		Assert.Equal(shown, PlayerData.Instance.LevelForKey("VENUE1_ISSHOWN"));
		Assert.True(LabelAnimator(1).GetBool("ShowName"));
	}

	[Fact]
	public void VenueTapShowsTheVenueFrameOverHiddenFramesOnce() {
		Load();
		var conditions = Conditions();

		Venue(0).DidPressVenue();

		Assert.Equal("VENUEFRAME", scene.frameManager.CurrentFrame.Identifier);
		Assert.Equal(0, scene.frameManager.selectedVenue);
		Assert.False(scene.mapFrame.gameObject.activeSelf);
		Assert.False(scene.topFrame.gameObject.activeSelf);
		Assert.True(scene.blur.blurImage.gameObject.activeSelf);
		Assert.Equal(new[] { "DID_PRESS_MAP_VENUE" }, conditions);
		Assert.True(Venue(0).audioSource.isPlaying);

		// With the venue frame up, a second tap is ignored.
		Venue(1).DidPressVenue();
		// The count stays at 3, the map, top and venue frames, and no second condition is fired.
		Assert.Equal(3, scene.frameManager.frames.Count);
		Assert.Single(conditions);
	}

	[Theory]
	[InlineData("false", "true", true, false)]
	[InlineData("true", "yes", false, true)]
	public void TutorialLockAppliesAllThenEachVenueKey(string all, string venueOne, bool venueZeroLocked, bool venueOneLocked) {
		Load();

		Tutorial("ActivateInteractables", "ALL", all, "MAP_VENUE1", venueOne);

		Assert.Equal(venueZeroLocked, Venue(0).tutorialLock);
		Assert.Equal(venueOneLocked, Venue(1).tutorialLock);
		Venue(1).DidPressVenue();
		Assert.Equal(venueOneLocked ? "TOPFRAME" : "VENUEFRAME", scene.frameManager.CurrentFrame.Identifier);
	}

	[Fact]
	public void VenueBoughtInTheShopUnlocksOnTheMap() {
		PlayerPrefs.SetInt("VENUES_UNLOCKED", 1);
		PlayerPrefs.SetInt("COINS", 2000);
		Load();
		// In the Venues category the only row is the venue unlock. With 2000 coins the buy goes
		// through and raises the unlocked count from 1 to 2.
		OpenShop(ShopItemCategory.Venues, 0);

		scene.upgradePanel.DidPressBuy();

		Assert.Equal(2, PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"));
		// Only the newly unlocked venue's label gets the Unlock flag.
		Assert.True(LabelAnimator(1).GetBool("Unlock"));
		Assert.True(LabelAnimator(1).GetBool("ShowProgress"));
		Assert.False(LabelAnimator(0).GetBool("Unlock"));
	}

	[Fact]
	public void BoostedVenueShowsItsBoosts() {
		Load();
		// The boost count is set after loading, so the label can only pick it up from the event.
		PlayerPrefs.SetInt("VENUE1_BOOSTS_LEFT", 3);

		EventManager.Instance.TriggerEvent(new MapVenue.VenueBoostedEvent());

		Assert.True(LabelAnimator(1).GetBool("ShowBoosted"));
		Assert.Equal("3", Label(1).boostText.text);
		Assert.False(LabelAnimator(0).GetBool("ShowBoosted"));
	}

	[Fact]
	public void EarnedCoinsSpawnAtTheCurrentVenueAndMoveTheBaseline() {
		PlayerPrefs.SetInt("COINS", 1500);
		PlayerPrefs.SetFloat("PREVIOUS_DAY_COINS", 1000);
		PlayerPrefs.SetInt("ANIMATE_PREVIOUS_DAY_COINS", 1);
		Load();

		// With coins at 1500 and the baseline at 1000, the event spawns ten coins at venue 0 and
		// counts the display up to 1500. It also moves the baseline to 1500, clears the animate
		// flag and saves.
		EventManager.Instance.TriggerEvent(new MapVenue.EarnCoinsFromVenueEvent());

		Transform[] coins = scene.coinLayer.transform.Cast<Transform>().ToArray();
		Assert.Equal(10, coins.Length);
		Assert.Equal(Venue(0).transform.position, coins[0].position);
		Assert.Equal(1500, scene.coinLayer.displayedValue);
		Assert.Equal(1500, PlayerData.Instance.FloatForKey("PREVIOUS_DAY_COINS"));
		Assert.Equal(0, PlayerData.Instance.LevelForKey("ANIMATE_PREVIOUS_DAY_COINS"));
		Assert.True(System.IO.File.Exists(SaveFile));
	}

	[Fact]
	public void LockRemovedFadesTheSepiaThenSparks() {
		Load();
		MapVenue venue = Venue(1);

		// The sparks wait for the sepia fade. After 1.1 s the progress is 0 and the unlock sound
		// plays.
		venue.LockRemoved();
		Assert.False(venue.particleSystem.isPlaying);
		Program.RunFrames(1.1f);

		Assert.Equal(0, venue.GetComponent<SpriteRenderer>().material.GetFloat("_Progress"));
		Assert.True(venue.particleSystem.isPlaying);
		Assert.Equal("unlock", venue.audioSource.clip.name);
		Assert.True(venue.audioSource.isPlaying);

		venue.VenueBoosted();
		Assert.True(venue.boostParticleSystem.isPlaying);
	}

	[Fact]
	public void AnimateSparksBouncesTheVenue() {
		Load();
		MapVenue venue = Venue(0);

		venue.AnimateSparks();
		Program.RunFrames(0.1f);

		// Mid-bounce the scale differs from one. After 0.4 s in total it is back to one.
		Assert.NotEqual(Vector3.one, venue.transform.localScale);
		Assert.True(venue.particleSystem.isPlaying);
		Program.RunFrames(0.3f);
		Assert.Equal(Vector3.one, venue.transform.localScale);
	}

	[Fact]
	public void MapSpriteBouncesInPlaceAndAnimatesOutToBeDestroyed() {
		Load();
		MapSprite sprite = scene.map.GetComponentsInChildren<MapSprite>()[0];

		// Bounce keeps x at 3 and moves only y. AnimateOut then carries x to between 5 and 6
		// within a second, and the sprite is destroyed by the next 1.1 s.
		sprite.Bounce(0);
		Program.RunFrames(0.5f);
		Assert.Equal(3, sprite.transform.position.x);
		Assert.NotEqual(2, sprite.transform.position.y);

		sprite.AnimateOut();
		Program.RunFrames(1);
		Assert.InRange(sprite.transform.position.x, 5, 6);
		Program.RunFrames(1.1f);
		// Comparing with null uses the engine's equality, which is true for a destroyed object.
		Assert.True(sprite == null);
	}
}
