/*
 * Checks the review frame, the editor helpers that write map data, and two UI components. The
 * review tests open the frame the way the game shows it over the map: the map and top frames are
 * hidden and the blur is shown first, so that closing the frame can be seen to restore them. The
 * helper tests build objects by hand, give them a loaded map asset list and read back what
 * SaveAssets or SaveVenue wrote.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ReviewAndHelperTests : SceneTest {
	/// <summary>
	/// Hides the map and top frames and shows the blur before the review frame. Then it runs one
	/// frame so the frame can set up its first modal.
	/// </summary>
	void ShowReview() {
		Load();
		scene.mapFrame.Hide();
		scene.topFrame.Hide();
		scene.blur.ShowBlur(false);
		scene.frameManager.ShowFrame(scene.reviewFrame);
		Host.RunFrame();
	}

	[Fact]
	public void ReviewFrameStartsOnTheQuestionAndYesOrNoOpensItsModal() {
		ShowReview();
		Assert.True(scene.reviewFrame.mainModal.activeSelf);
		Assert.False(scene.reviewFrame.rateModal.activeSelf);

		// Yes swaps the question for the rate modal, and No from there opens the feedback modal.
		scene.reviewFrame.DidPressYes();
		Assert.False(scene.reviewFrame.mainModal.activeSelf);
		Assert.True(scene.reviewFrame.rateModal.activeSelf);
		scene.reviewFrame.DidPressNo();
		Assert.True(scene.reviewFrame.feedbackModal.activeSelf);
	}

	[Fact]
	public void RateOpensTheStoreAndGoesBackStoringTheDaysCompleted() {
		PlayerPrefs.SetInt("VENUE0_DAYS", 12);
		PlayerPrefs.SetInt("VENUE1_DAYS", 3);
		ShowReview();

		scene.reviewFrame.DidPressRate();

		Assert.StartsWith("market://", Application.openedURL);
		Assert.Equal(1, PlayerData.Instance.LevelForKey("GAME_ALREADY_RATED"));
		Assert.Equal(Application.version, PlayerPrefs.GetString("LAST_VERSION_RATED"));
		// The stored day is the sum of the venues' days: 12 + 3 = 15.
		Assert.Equal(15, PlayerData.Instance.LevelForKey("REVIEW_SHOWN_DAY"));
		// Two frames remain, map and top, and both are shown again. The review frame and the blur
		// are hidden.
		Assert.Equal(2, scene.frameManager.frames.Count);
		Assert.True(scene.mapFrame.gameObject.activeSelf);
		Assert.True(scene.topFrame.gameObject.activeSelf);
		Assert.False(scene.reviewFrame.gameObject.activeSelf);
		Assert.False(scene.blur.blurImage.gameObject.activeSelf);
	}

	[Fact]
	public void FeedbackOpensAMailWithItsSpacesKept() {
		ShowReview();

		scene.reviewFrame.DidPressFeedback();

		// Spaces in the subject are kept as %20 rather than plus signs, and the top frame is
		// current afterwards.
		Assert.Equal("mailto:feedback@studio.example?subject=Feedback%20for%20Potion%20Punch&body=", Application.openedURL);
		Assert.Equal("TOPFRAME", scene.frameManager.CurrentFrame.Identifier);
	}

	[Fact]
	public void MapSpriteHelperSetsDepthByHeightAndSavesItsChildren() {
		MapAssetList assets = DemoScene.Load<MapAssetList>("map");
		MapSpriteHelper helper = new GameObject("map_cloud", typeof(MapSpriteHelper)).GetComponent<MapSpriteHelper>();
		helper.mapAssets = assets;
		// The child's height of 20 is expected to set a depth of 2, saved as the z of its
		// position.
		DemoScene.Make("cloud", helper.transform).transform.position = new Vector3(1, 20);

		helper.gameObject.SendMessage("OnValidate");
		helper.SaveAssets();

		// The map data already held two instances, so the new one is third. It is keyed by the
		// helper object's name.
		Assert.Equal(3, assets.instances.Count);
		Assert.Equal("map_cloud", assets.instances[2].key);
		Assert.Equal(new Vector3(1, 20, 2), assets.instances[2].position);
	}

	[Fact]
	public void MapVenueHelperSavesTheVenueOfItsValue() {
		MapAssetList assets = DemoScene.Load<MapAssetList>("map");
		GameObject venue = new GameObject("map", typeof(SpriteRenderer), typeof(MapVenueHelper));
		MapVenueHelper helper = venue.GetComponent<MapVenueHelper>();
		helper.mapAssets = assets;
		helper.value = 1;
		venue.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "map_venue1_new" };
		venue.transform.position = new Vector3(5, 5);
		DemoScene.Make("label", venue.transform).transform.position = new Vector3(5, 7);
		DemoScene.Make("map_fog", venue.transform).transform.position = new Vector3(6, 5);
		// map_fog becomes the venue's single saved instance and map_fog_target gives its off
		// position without being saved itself. The label child gives labelPos.
		DemoScene.Make("map_fog_target", venue.transform).transform.position = new Vector3(9, 5);

		helper.SaveVenue();

		MapVenueData data = assets.DataForKey(1);
		Assert.Equal("map", data.spriteDetail.assetBundleName);
		Assert.Equal("map_venue1_new", data.spriteDetail.assetName);
		Assert.Equal(new Vector3(5, 7), data.labelPos);
		Assert.Equal(new Vector3(5, 5), data.position);
		MapSpriteInstance fog = Assert.Single(data.instances);
		Assert.Equal("map_fog", fog.key);
		Assert.Equal(new Vector3(9, 5), fog.offPosition);
	}

	/// <summary>
	/// Records the callbacks in order, so the test can check that select came before an animated
	/// deselect.
	/// </summary>
	class ScrollListener : IScrollItem {
		public string calls = "";

		public void DidSelect() {
			calls += "select ";
		}

		public void DidDeselect(bool animated) {
			calls += "deselect " + animated;
		}
	}

	[Fact]
	public void ScrollItemResizeWidensWhenSelected() {
		GameObject item = new GameObject("item", typeof(Image), typeof(LayoutElement), typeof(ScrollItemResize));
		ScrollItemResize resize = item.GetComponent<ScrollItemResize>();
		resize.layoutElement = item.GetComponent<LayoutElement>();
		resize.selectedSize = 200;
		resize.deselectedSize = 100;
		ScrollListener listener = new ScrollListener();
		resize.scrollItemDelegate = listener;

		// Select tints the image red and widens it to the selected size. Deselect restores white
		// and the deselected size and reports itself as animated.
		resize.Select();
		Assert.Equal(Color.red, item.GetComponent<Image>().color);
		Assert.Equal(200, resize.layoutElement.minWidth);
		resize.Deselect();
		Assert.Equal(Color.white, item.GetComponent<Image>().color);
		Assert.Equal(100, resize.layoutElement.minWidth);
		Assert.Equal("select deselect True", listener.calls);
	}

	[Fact]
	public void ShineAnimatorLoopsItsCurveIntoTheMaterial() {
		GameObject shine = new GameObject("shine", typeof(Image), typeof(ShineAnimatorUI));
		ShineAnimatorUI animator = shine.GetComponent<ShineAnimatorUI>();
		animator.shineCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 2));
		animator.propertyName = "_Shine";
		animator.speed = 2;

		// Time 0.125 s at speed 2 is 0.25 along the curve, which the test expects as 0.5. After
		// 0.5 s more the time is 1.25, which wraps to 0.25, so 0.5 is expected again, to three
		// decimals.
		Host.RunFrame(0.125f);
		Assert.Equal(0.5f, shine.GetComponent<Image>().material.GetFloat("_Shine"));
		Host.RunFrame(0.5f);
		Assert.Equal(0.5f, shine.GetComponent<Image>().material.GetFloat("_Shine"), 3);
	}
}
