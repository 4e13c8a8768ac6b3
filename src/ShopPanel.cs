/*
 * Builds the shop list for the Items or Venues category. It instantiates ShopItem rows into a grid
 * and sizes the grid to the row count. It also acts as each row's select target and child source,
 * and as the upgrade panel's purchase handler. Loading waits one second behind an indicator while
 * the tab button is locked. DidLoadStore then rebuilds every row, applying an optional key filter
 * and skipping groups that cannot reach their next level. Purchases spend currency, store the
 * level, save, and refresh all rows.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PotionPunch;
using Lanretor.AssetLoader;
using System.Collections.Generic;

public class ShopPanel : IndicatorLoad, IShopItemSelect, IShopItemGroupSource, IShopPurchase
{
    [SerializeField] GridLayoutGroup gridLayout;

    RectTransform targetParent;

    [SerializeField] GameObject shopItemPrefab;

    ShopItemCategory category = ShopItemCategory.Items;

    ShopItemList currentList;

    [SerializeField] ShopItemList shopItemList;
    [SerializeField] ShopItemList venueItemList;

    /// <summary>
    /// Rows are keyed by item key. Hashtable.Add throws on a repeated key, so each key can appear
    /// once, whether as a top-level row or a borrowed child.
    /// </summary>
    [SerializeField] Hashtable items;

    [SerializeField] ShopUpgradePanel upgradePanel;

    [SerializeField] AudioSource audioSource;
    [SerializeField] AudioClip upgradeAudio;

    [SerializeField] Button switchTabButton;

    /// <summary>
    /// Counts the rows in the grid. LoadShopItem and ReturnItemForKey keep it in step with items,
    /// and it sets the grid height.
    /// </summary>
    int activeCount = 0;

    List<string> filterList;

    Coroutine loadedRoutine;
    int selectedIndex;

    void Awake()
    {
        items = new Hashtable();
        targetParent = gridLayout.transform as RectTransform;
    }

    // Use this for initialization
    void Start()
    {
        // Routes the upgrade panel's purchase checks and buys back through this panel.
        upgradePanel.purchaseSource = this;
    }

    void DidLoadTutorialEvent(TutorialActionEvent actionEvent)
    {
        if (actionEvent.eventKey == "ActivateShopPanel")
        {
            foreach (ActionKeyPair pair in actionEvent.table)
            {
                bool isActive;
                // A value that fails to parse gives false. Each pair overwrites the previous one,
                // so the last pair decides. Only selectables already in the grid are changed.
                bool.TryParse(pair.value, out isActive);
                var selectables = targetParent.GetComponentsInChildren<Selectable>();
                foreach (Selectable selectable in selectables)
                {
                    selectable.interactable = isActive;
                }
            }
        }
    }

    void OnEnable()
    {
        EventManager.Instance.AddListener<TutorialActionEvent>(DidLoadTutorialEvent);
    }

    void OnDisable()
    {
        // Deactivating stops the delayed load, so its handle is cleared for the next load.
        loadedRoutine = null;
        if (EventManager.Instance != null) EventManager.Instance.RemoveListener<TutorialActionEvent>(DidLoadTutorialEvent);
    }

    public void RefreshPanel()
    {
        LoadStoreItems();
    }

    public void UpdateFilterList(List<string> filteredList)
    {
        // An empty list turns filtering off instead of hiding every group.
        if (filteredList.Count == 0)
        {
            filterList = null;
        }
        else
        {
            filterList = filteredList;
        }

        LoadStoreItems();
    }

    void ClearItems()
    {
        foreach (ShopItem item in items.Values)
        {
            Destroy(item.gameObject);
        }

        items.Clear();
    }

    void LoadStoreItems()
    {
        if (category == ShopItemCategory.Items)
        {
            // The null check ignores requests while a load is already waiting, so only one delayed
            // load runs at a time. Other categories load at once.
            if (loadedRoutine == null)
            {
                StartIndicator();
                switchTabButton.interactable = false;
                loadedRoutine = StartCoroutine(DelayedLoading());
            }
        }
        else if (category == ShopItemCategory.Venues)
        {
            if (loadedRoutine == null)
            {
                StartIndicator();
                switchTabButton.interactable = false;
                loadedRoutine = StartCoroutine(DelayedLoading());
            }
        }
        else
        {
            DidLoadStore();
        }
    }

    IEnumerator DelayedLoading()
    {
        // DidLoadStore clears loadedRoutine, so the next request can start a new load.
        yield return new WaitForSeconds(1);
        DidLoadStore();
    }

    void RefreshStoreItems()
    {
        foreach (ShopItem item in items.Values)
        {
            item.Refresh();
        }

        upgradePanel.Refresh();
    }

    public void SwitchCategory()
    {
        if (category == ShopItemCategory.Items)
        {
            category = ShopItemCategory.Venues;
            activeTab.SetKey("Shop.Venues");
            inactiveTab.SetKey("Shop.Items");
            ClearItems();
            LoadStoreItems();
        }
        else if (category == ShopItemCategory.Venues)
        {
            category = ShopItemCategory.Items;
            activeTab.SetKey("Shop.Items");
            inactiveTab.SetKey("Shop.Venues");
            ClearItems();
            LoadStoreItems();
        }
    }

    [SerializeField] SmartLocalization.Editor.LocalizedText activeTab;
    [SerializeField] SmartLocalization.Editor.LocalizedText inactiveTab;

    public void SetCategory(ShopItemCategory newCategory, int index)
    {
        category = newCategory;
        // selectedIndex is a position in the category's group list. DidLoadStore expands that
        // group after loading.
        selectedIndex = index;

        if (category == ShopItemCategory.Items)
        {
            activeTab.SetKey("Shop.Items");
            inactiveTab.SetKey("Shop.Venues");
        }
        else if (category == ShopItemCategory.Venues)
        {
            activeTab.SetKey("Shop.Venues");
            inactiveTab.SetKey("Shop.Items");
        }

        RefreshPanel();
    }

    void DidLoadStore()
    {
        activeCount = 0;

        loadedRoutine = null;

        switchTabButton.interactable = true;

        if (category == ShopItemCategory.Items)
        {
            currentList = shopItemList;
        }
        else if (category == ShopItemCategory.Venues)
        {
            currentList = venueItemList;
        }

        // Old rows and the upgrade panel's selection are cleared first. The cell width is then
        // matched to the grid's current width.
        ClearItems();
        upgradePanel.ClearSelected();
        upgradePanel.Refresh();
        Vector2 cellSize = gridLayout.cellSize;
        cellSize.x = targetParent.rect.width;
        gridLayout.cellSize = cellSize;

        string selectedKey = null;

        for (int i = 0; i < currentList.upgradeGroups.Count; i++)
        {
            string key = currentList.upgradeGroups[i].key;
            ShopUpgradeItemGroup itemGroup = currentList.GroupForKey(key);
            // If the group at selectedIndex is skipped below, items has no entry for it, the
            // Hashtable returns null, and nothing expands.
            if (i == selectedIndex)
            {
                selectedKey = itemGroup.key;
            }

            int level = PlayerData.Instance.LevelForKey(itemGroup.descriptor.key);

            // The filter and the next-level check run after selectedKey is captured, so
            // selectedIndex counts every group, whether shown or not.
            if (filterList != null && !filterList.Contains(itemGroup.key)) continue;
            if (!itemGroup.descriptor.CanUpgradeToLevel(level + 1)) continue;
            {
                // LoadShopItem already sets the row up as a single item. The group type then
                // chooses the overload that configures it last.
                ShopItem item = LoadShopItem(itemGroup.key);
                if (itemGroup.type == ShopUpgradeItemGroup.ItemGroupType.Single)
                {
                    item.SetUpgradeData(itemGroup.descriptor);
                }
                else
                {
                    item.SetUpgradeData(itemGroup);
                }
            }
        }

        if (items.Count > 0 && selectedKey != null)
        {
            // Expanding here also tells the upgrade panel about the group, just as a press on the
            // row would.
            ShopItem item = (ShopItem)items[selectedKey];
            if (item != null)
            {
                item.DidPressExpandButton();
            }
        }
        StopIndicator();

        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_LOAD_SHOP_ITEMS"));
    }

    ShopItem LoadShopItem(string key)
    {
        ShopUpgradeItem item = currentList.ItemForKey(key);
        GameObject itemObject = Instantiate(shopItemPrefab);
        itemObject.transform.SetParent(targetParent);
        itemObject.transform.localScale = Vector3.one;
        itemObject.transform.localPosition = Vector3.zero;

        ShopItem shopItem = itemObject.GetComponent<ShopItem>();
        items.Add(item.key, shopItem);

        shopItem.source = this;
        shopItem.selectTarget = this;
        shopItem.SetUpgradeData(item);

        activeCount++;
        UpdateGridSize();
        return shopItem;
    }

    void UpdateGridSize()
    {
        Vector2 sizeDelta = targetParent.sizeDelta;
        // The height is the row count times the cell height plus the gaps between rows. For
        // example, 3 rows of 100 with spacing 10 give 300 + 20 = 320.
        sizeDelta.y = activeCount * gridLayout.cellSize.y + ((activeCount - 1) * gridLayout.spacing.y);
        targetParent.sizeDelta = sizeDelta;
    }

    public void DidSelectItemGroup(ShopUpgradeItemGroup itemGroup)
    {
        upgradePanel.gameObject.SetActive(true);
        upgradePanel.SetPanelData(itemGroup);
    }

    public void DidSelectItem(ShopUpgradeItem item)
    {
        upgradePanel.gameObject.SetActive(true);
        upgradePanel.SetPanelData(item);
    }

    bool IShopPurchase.CanBuyKey(string key, int level)
    {
        ShopUpgradeItem item = currentList.ItemForKey(key);
        // Unlike ShopItem's check, this uses the level being bought as given, not the stored level
        // plus one.
        int upgradePrice = (int)item.UpgradePriceForLevel(level);
        int upgradeRubies = (int)item.UpgradeRubiesForLevel(level);
        int upgradeSapphires = (int)item.UpgradeSapphiresForLevel(level);

        return item.CanUpgradeToLevel(level) &&
        PlayerData.Instance.CurrentCoins >= upgradePrice &&
        PlayerData.Instance.CurrentRubies >= upgradeRubies &&
        PlayerData.Instance.CurrentSapphires >= upgradeSapphires;
    }

    void IShopPurchase.BuyKey(string key, int level)
    {
        ShopUpgradeItem item = currentList.ItemForKey(key);
        int upgradePrice = (int)item.UpgradePriceForLevel(level);
        // Each currency is spent separately, and coins are also added to a stat. The level is
        // stored before OnBuy runs.
        PlayerData.Instance.SpendCoins(upgradePrice);
        PlayerData.Instance.IncrementStat("STATS_COINS_SPENT_UPGRADES", upgradePrice);
        int upgradeRubies = (int)item.UpgradeRubiesForLevel(level);
        PlayerData.Instance.SpendRubyGems(upgradeRubies);
        int upgradeSapphires = (int)item.UpgradeSapphiresForLevel(level);
        PlayerData.Instance.SpendSapphireGems(upgradeSapphires);

        PlayerData.Instance.SetKeyValue(key, level);
        item.OnBuy(level);
        EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_BUY_" + key));
    }

    int IShopPurchase.PriceForKey(string key, int level)
    {
        ShopUpgradeItem item = currentList.ItemForKey(key);
        return (int)item.UpgradePriceForLevel(level);
    }

    void IShopPurchase.StartTransaction()
    {
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SHOP_START_TRANSACTION"));
    }

    void IShopPurchase.EndTransaction()
    {
        // Plays the upgrade sound, saves, then refreshes every row and the upgrade panel so the
        // affordability colors update.
        audioSource.clip = upgradeAudio;
        AudioManager.PlaySFX(audioSource);
        PlayerManager.Instance.Save();
        RefreshStoreItems();
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("SHOP_END_TRANSACTION"));
    }

    ShopItem IShopItemGroupSource.ItemForKey(string key)
    {
        // Child rows are created fresh, so they join items and raise the row count.
        return LoadShopItem(key);
    }

    void IShopItemGroupSource.ReturnItemForKey(ShopItem item, string key)
    {
        // Rows not in the table are ignored. Otherwise, the count, the table and the grid height
        // shrink together, and the row is destroyed.
        if (items.Contains(item.key))
        {
            activeCount--;
            items.Remove(item.key);
            Destroy(item.gameObject);
            UpdateGridSize();
        }
    }
}
