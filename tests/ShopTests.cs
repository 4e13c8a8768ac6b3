/*
 * Checks the shop frame and panel: which rows a category lists, how groups expand, how selecting a
 * row fills the upgrade panel, and when buying goes through. It also covers how tutorial actions
 * and frame buttons change the shop. The category list loads over time, so tests run 1.1 seconds
 * of frames after each open or switch before reading rows. In between, the rows are empty and the
 * loading indicator is on. OpenShop shows the frame, picks a category and group index and runs
 * those frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest {
	/// <summary>
	/// Rows are checked through children found by name: the New label, and the background image
	/// whose sprite marks selection.
	/// </summary>
	static bool NewShown(ShopItem row) {
		return row.transform.Find("New").gameObject.activeSelf;
	}

	static string Background(ShopItem row) {
		return row.transform.Find("backgroundImage").GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void ShopOpensOnACategoryAfterItsIndicatorAndExpandsTheChosenGroup() {
		PlayerPrefs.SetInt("TABLE_LEVEL", 1);
		Load();
		scene.frameManager.ShowFrame(scene.shopFrame);
		// Index 0 opens with the first group, DECOR_VENUE0, expanded.
		scene.shopFrame.SetCategory(ShopItemCategory.Items, 0);

		Assert.True(scene.shopPanel.indicator.activeSelf);
		Assert.Empty(Rows());
		Program.RunFrames(1.1f);

		Assert.False(scene.shopPanel.indicator.activeSelf);
		// TABLE_LEVEL is at its last level, so it is left out.
		Assert.Equal(new[] { "DECOR_VENUE0", "TIP_VENUE0", "ARRIVAL_VENUE0", "DECOR_VENUE1" }, Rows());
		Assert.True(NewShown(Row("DECOR_VENUE0")));

		// The New label shows only on the first display. After a refresh, the same row no longer
		// shows it.
		scene.shopPanel.RefreshPanel();
		Program.RunFrames(1.1f);
		Assert.False(NewShown(Row("DECOR_VENUE0")));
	}

	[Fact]
	public void ShopClosedDuringItsLoadLoadsWhenOpenedAgain() {
		Load();
		scene.frameManager.ShowFrame(scene.shopFrame);
		scene.shopFrame.SetCategory(ShopItemCategory.Items, -1);
		// Leaving before the load ends must not stop the next open from loading, and the tab
		// switch is usable again afterwards.
		scene.shopFrame.DidPressBack();
		Program.RunFrames(1.1f);

		OpenShop(ShopItemCategory.Items, -1);
		Assert.Equal(new[] { "DECOR_VENUE0", "DECOR_VENUE1", "TABLE_LEVEL" }, Rows());
		Assert.True(scene.shopPanel.transform.Find("SwitchTab").GetComponent<Button>().interactable);
	}

	[Fact]
	public void SwitchCategoryClearsTheRowsAndLoadsTheOtherList() {
		Load();
		OpenShop(ShopItemCategory.Items, -1);

		// The switch clears the rows at once and disables the tab button until the other list has
		// loaded.
		scene.shopPanel.SwitchCategory();
		Assert.Empty(Rows());
		Assert.Equal("Shop.Venues", scene.shopPanel.transform.Find("ActiveTab").GetComponent<Text>().text);
		Assert.False(scene.shopPanel.transform.Find("SwitchTab").GetComponent<Button>().interactable);
		Program.RunFrames(1.1f);

		Assert.Equal(new[] { "VENUES_UNLOCKED" }, Rows());
		Assert.True(scene.shopPanel.transform.Find("SwitchTab").GetComponent<Button>().interactable);
	}

	[Fact]
	public void ExpandingAGroupCollapsesTheOpenOne() {
		Load();
		OpenShop(ShopItemCategory.Items, -1);
		RectTransform grid = (RectTransform)scene.shopPanel.transform.Find("Grid");

		// Expanding inserts the group's children right after it. Expanding another group first
		// collapses the open one, so only TIP_VENUE1 is inserted.
		Row("DECOR_VENUE0").DidPressExpandButton();
		Program.RunFrames(0.5f);
		Assert.Equal(new[] { "DECOR_VENUE0", "TIP_VENUE0", "ARRIVAL_VENUE0", "DECOR_VENUE1", "TABLE_LEVEL" }, Rows());
		Assert.Equal(540, grid.sizeDelta.y);
		Assert.Equal(new Vector2(16.5f, 0), ((RectTransform)Row("TIP_VENUE0").transform).anchoredPosition);

		Row("DECOR_VENUE1").DidPressExpandButton();
		Assert.Equal(new[] { "DECOR_VENUE0", "DECOR_VENUE1", "TIP_VENUE1", "TABLE_LEVEL" }, Rows());
		Assert.Equal(430, grid.sizeDelta.y);
	}

	[Fact]
	public void SelectingARowShowsItInThePanelAndDeselectsThePrevious() {
		PlayerPrefs.SetInt("COINS", 1000);
		Load();
		OpenShop(ShopItemCategory.Items, 0);
		var conditions = Conditions();

		// Selecting fills the panel, marks the row's background as selected and fires one
		// DID_SELECT condition keyed by the row. Selecting another row restores the first one's
		// background.
		Row("TIP_VENUE0").DidPressExpandButton();
		Assert.Equal("TIP_VENUE0", scene.upgradePanel.titleText.text);
		Assert.Equal("100", scene.upgradePanel.priceText.text);
		Assert.Equal("shop_row_green_selected", Background(Row("TIP_VENUE0")));
		Assert.Equal(new[] { "DID_SELECT_TIP_VENUE0" }, conditions);

		Row("ARRIVAL_VENUE0").DidPressExpandButton();
		Assert.Equal("shop_row_green", Background(Row("TIP_VENUE0")));
	}

	[Fact]
	public void BuyingSpendsCountsStoresAndSaves() {
		PlayerPrefs.SetInt("COINS", 1000);
		Load();
		OpenShop(ShopItemCategory.Items, 0);
		Row("TIP_VENUE0").DidPressExpandButton();
		var conditions = Conditions();
		int currencyRefreshes = 0;
		EventManager.Instance.AddListener<RefreshCurrencyEvent>(refresh => currencyRefreshes++);

		// At level 0 the price is 100, so 1000 coins leave 900 and 100 is added to the spent
		// statistic. The level becomes 1, the next price shown is 250 and the rating fill is 1/3.
		scene.upgradePanel.DidPressBuy();

		Assert.Equal(900, PlayerData.Instance.CurrentCoins);
		Assert.Equal(100, PlayerData.Instance.LevelForKey("STATS_COINS_SPENT_UPGRADES"));
		Assert.Equal(1, PlayerData.Instance.LevelForKey("TIP_VENUE0"));
		Assert.Equal(new[] { "SHOP_START_TRANSACTION", "DID_BUY_TIP_VENUE0", "SHOP_END_TRANSACTION" }, conditions);
		Assert.Equal(1, currencyRefreshes);
		Assert.True(File.Exists(SaveFile));
		Assert.Equal("250", scene.upgradePanel.priceText.text);
		Assert.Equal(1 / 3f, Row("TIP_VENUE0").transform.Find("Ratings").GetComponent<RatingPanel>().fill.fillAmount);
	}

	[Theory]
	[InlineData("TIP_VENUE0", 0, 99, 0, 0)]
	[InlineData("ARRIVAL_VENUE0", 1, 1000, 4, 0)]
	[InlineData("TABLE_LEVEL", 0, 1000, 0, 1)]
	[InlineData("TIP_VENUE0", 3, 1000, 0, 0)]
	public void NothingIsBoughtWhenACurrencyIsShortOrAtTheLastLevel(string key, int level, int coins, int rubies, int sapphires) {
		PlayerPrefs.SetInt(key, level);
		PlayerPrefs.SetInt("COINS", coins);
		PlayerPrefs.SetInt("RUBIES", rubies);
		PlayerPrefs.SetInt("SAPPHIRES", sapphires);
		Load();
		OpenShop(ShopItemCategory.Items, 0);

		Row(key).DidPressExpandButton();
		// The buy button is disabled. Pressing buy anyway must leave the level and the coins
		// unchanged.
		Assert.False(scene.upgradePanel.buyButton.interactable);
		scene.upgradePanel.DidPressBuy();

		Assert.Equal(level, PlayerData.Instance.LevelForKey(key));
		Assert.Equal(coins, PlayerData.Instance.CurrentCoins);
	}

	[Fact]
	public void TutorialFiltersTheListAndLocksThePanelWhileTheShopIsShown() {
		Load();
		OpenShop(ShopItemCategory.Items, -1);

		// Key 0 set to TABLE_LEVEL lists that row alone. The same action with no pairs brings back
		// the full list.
		Tutorial("FilterShopList", "0", "TABLE_LEVEL");
		Program.RunFrames(1.1f);
		Assert.Equal(new[] { "TABLE_LEVEL" }, Rows());
		Tutorial("FilterShopList");
		Program.RunFrames(1.1f);
		Assert.Equal(new[] { "DECOR_VENUE0", "DECOR_VENUE1", "TABLE_LEVEL" }, Rows());

		Tutorial("ActivateShopPanel", "0", "true", "1", "maybe");
		// The test expects three selectables in the grid to end up not interactable.
		Assert.Equal(3, scene.shopPanel.transform.Find("Grid").GetComponentsInChildren<Selectable>().Count(s => !s.interactable));

		// Once the shop is hidden, its listeners are gone.
		scene.shopFrame.DidPressBack();
		Tutorial("FilterShopList", "0", "TABLE_LEVEL");
		Assert.False(scene.shopPanel.indicator.activeSelf);
	}

	[Fact]
	public void ShopBackHidesTheShopAndTheBlur() {
		Load();
		// Tapping venue 0 first makes the venue frame the one that Back returns to.
		Venue(0).DidPressVenue();
		OpenShop(ShopItemCategory.Items, -1);
		var conditions = Conditions();

		scene.shopFrame.DidPressBack();

		Assert.Equal("VENUEFRAME", scene.frameManager.CurrentFrame.Identifier);
		Assert.False(scene.shopFrame.gameObject.activeSelf);
		Assert.False(scene.blur.blurImage.gameObject.activeSelf);
		Assert.Equal(new[] { "DID_PRESS_SHOP_BACK" }, conditions);
	}

	[Fact]
	public void CoinsAndGemsButtonsReplaceTheShopWithTheirFrame() {
		Load();
		OpenShop(ShopItemCategory.Items, -1);
		var conditions = Conditions();

		// Coins replaces the shop with the in-app coins frame, rather than stacking that frame on
		// top of it.
		scene.shopFrame.DidPressCoins();
		Assert.Equal(new[] { "MAPFRAME", "TOPFRAME", "INAPPCOINS" }, scene.frameManager.frames.Select(f => f.Identifier));
		Assert.Equal(new[] { "DID_PRESS_SHOP_INAPP" }, conditions);

		scene.frameManager.HideCurrent();
		OpenShop(ShopItemCategory.Items, -1);
		scene.shopFrame.DidPressGems();
		Assert.Equal("INAPPGEMS", scene.frameManager.CurrentFrame.Identifier);
		// Gems opens its own frame but fires no second DID_PRESS_SHOP_INAPP.
		Assert.Single(conditions, "DID_PRESS_SHOP_INAPP");
	}

	[Fact]
	public void SaveShopDataKeepsTheKeysWhoseNewLabelWasShown() {
		Load();
		OpenShop(ShopItemCategory.Items, -1);

		scene.shopFrame.SaveShopData();

		Assert.True(File.Exists(SaveFile));
		// The saved data lists DECOR_VENUE0 and DECOR_VENUE1 but not TABLE_LEVEL, although all
		// three rows were shown.
		Assert.Equal(new[] { "DECOR_VENUE0", "DECOR_VENUE1" }, new ShopDisplayData().shownItems.Keys);
	}
}
