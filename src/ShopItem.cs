/*
 * Renders one shop row, which is either a group that expands into child rows (Multiple) or a
 * single upgrade item (Single). It keeps the row's sprites, colors and rating bar in step with
 * what the player can afford. The panel sets up a row through a SetUpgradeData overload and calls
 * Refresh after purchases. A press goes through DidPressExpandButton. Groups collapse the
 * previously expanded group, borrow child rows from the IShopItemGroupSource and slide them in.
 * Single items report to the IShopItemSelect target. Two static fields hold the expanded group and
 * the selected item for all rows.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PotionPunch;
using System.Collections.Generic;
using Lanretor.AssetLoader;
using SmartLocalization;
using PotionPunch.UI;

public class ShopItem : MonoBehaviour
{
    public IShopItemSelect selectTarget;

    public enum ShopItemType
    {
        Multiple,
        Single
    }

    public ShopItemType type;
    [SerializeField] Text titleText;
    [SerializeField] SmartLocalization.Editor.LocalizedText localizedTitleText;
    [SerializeField] Text newText;
    [SerializeField] Image buyIndicator;
    [SerializeField] Image expandSign;
    [SerializeField] Image backgroundImage;
    [SerializeField] Image ratingFill;
    [SerializeField] Image ratingBg;
    [SerializeField] Button button;
    [SerializeField] RectTransform transformRect;
    [SerializeField] RatingPanel ratings;

    ShopUpgradeItemGroup itemGroup;
    ShopUpgradeItem item;

    int currentLevel;
    public string key;

    int _childLevel;

    /// <summary>
    /// This is the indent per nesting level. The frame's left edge moves 33 units per level, and
    /// the slide-in target moves 16.5 units per level.
    /// </summary>
    static float ChildOffsetPerLevel = 33;
    /// <summary>
    /// Setting the level resizes the frame at once, so a row given a deeper level is re-indented
    /// and parked off to the left before it animates.
    /// </summary>
    public int ChildLevel
    {
        get
        {
            return _childLevel;
        }
        set
        {
            _childLevel = value;
            UpdateFrameSize();
        }
    }

    bool selected;

    public IShopItemGroupSource source;
    public List<ShopItem> expansionChildren = new List<ShopItem>();

    /// <summary>
    /// currentSelected is the expanded group and currentItem is the highlighted single item.
    /// Because both are static, every row shares them, so there is at most one of each.
    /// </summary>
    static ShopItem currentSelected;
    public static ShopItem currentItem;

    Coroutine showRoutine;

    public void SetUpgradeData(ShopUpgradeItemGroup itemGroup)
    {
        type = ShopItemType.Multiple;
        expandSign.gameObject.SetActive(true);
        this.itemGroup = itemGroup;
        localizedTitleText.localizedKey = "ShopItems." + itemGroup.Title();
        key = itemGroup.key;

        backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("baseui_row_main_unlocked", typeof(Sprite));

        ratingFill.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(itemGroup.descriptor.ratingFill, typeof(Sprite));
        ratingBg.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(itemGroup.descriptor.ratingBackground, typeof(Sprite));
        ratingFill.SetNativeSize();
        ratingBg.SetNativeSize();

        titleText.color = new Color(1, 0.8117647f, 0.4117647f);
        var outline = titleText.GetComponent<Outline>();
        outline.enabled = false;
        ChangeExpandIndicatorColor();

        // The New label appears only the first time a key is built. The key is then recorded in
        // ShopDisplayData, so later builds hide the label.
        if (ShopDisplayData.Instance.shownItems.ContainsKey(key))
        {
            newText.gameObject.SetActive(false);
        }
        else
        {
            newText.gameObject.SetActive(true);
            ShopDisplayData.Instance.shownItems[key] = 1;
        }

        Refresh();
    }

    public void SetUpgradeData(ShopUpgradeItem item)
    {
        type = ShopItemType.Single;
        this.item = item;

        localizedTitleText.localizedKey = "ShopItems." + item.Title();
        key = item.key;

        backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_sub", typeof(Sprite));

        // Rating sprites are optional for single items. If either sprite name is missing, both
        // rating images are hidden.
        if (item.ratingFill != null && item.ratingBackground != null)
        {
            ratingFill.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.ratingFill, typeof(Sprite));
            ratingBg.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.ratingBackground, typeof(Sprite));
            ratingFill.SetNativeSize();
            ratingBg.SetNativeSize();
        }
        else
        {
            ratingFill.gameObject.SetActive(false);
            ratingBg.gameObject.SetActive(false);
        }

        titleText.color = new Color(0.8980392f, 0.36078432f, 0.09803922f);
        var outline = titleText.GetComponent<Outline>();
        outline.enabled = false;

        // The thumbnail comes from an asset bundle, so DidLoadThumbBundle swaps the sprite in once
        // the bundle loads. Without a thumbnail, the expand sign is hidden.
        if (item.thumb != null)
        {
            AssetLoader.Instance.LoadAssetBundle(item.thumb.assetBundleName, DidLoadThumbBundle);
            expandSign.SetNativeSize();
        }
        else
        {
            expandSign.gameObject.SetActive(false);
        }

        Refresh();
    }

    bool CanBuyItem()
    {
        return CanBuyItem(item);
    }

    bool CanBuyItem(ShopUpgradeItem item)
    {
        // This checks the level after the stored one. At level 4 of max 5, the costs for level 5
        // are compared. At level 5, level 6 exceeds the max, so the method returns false before
        // any price is looked up.
        int currentLevel = PlayerData.Instance.LevelForKey(item.key);
        int nextLevel = currentLevel + 1;
        if (nextLevel > item.maxLevel) return false;

        // Each cost is cast to int, which drops any fraction. Coins, rubies and sapphires must all
        // be covered, and the item's own level check must also pass.
        int upgradePrice = (int)item.UpgradePriceForLevel(nextLevel);
        int upgradeRubies = (int)item.UpgradeRubiesForLevel(nextLevel);
        int upgradeSapphires = (int)item.UpgradeSapphiresForLevel(nextLevel);

        return item.CanUpgradeToLevel(nextLevel) &&
        PlayerData.Instance.CurrentCoins >= upgradePrice &&
        PlayerData.Instance.CurrentRubies >= upgradeRubies &&
        PlayerData.Instance.CurrentSapphires >= upgradeSapphires;
    }

    void DidLoadThumbBundle(string bundlename)
    {
        expandSign.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.thumb.assetName, typeof(Sprite));
        expandSign.SetNativeSize();
    }

    public void DidPressExpandButton()
    {
        // A press only collapses and expands when a different group is current. Pressing the
        // already expanded group leaves it open and just resends it to the select target.
        if (type == ShopItemType.Multiple)
        {
            if (currentSelected != this)
            {
                ////Only one group can be displayed at a time					
                if (currentSelected != null)
                {
                    currentSelected.CollapseGroup();
                    currentSelected = null;
                }
                ExpandGroup();
                currentSelected = this;
                selectTarget.DidSelectItemGroup(itemGroup);
                // Passing null clears the highlighted item, so opening a group deselects any
                // selected child row.
                TrySelect(null);
            }
            else
            {
                selectTarget.DidSelectItemGroup(itemGroup);
                TrySelect(null);
            }
        }
        else
        {
            selectTarget.DidSelectItem(item);
            TrySelect(this);
        }
    }

    private void TrySelect(ShopItem item)
    {
        // The previous row is deselected first. The tutorial condition fires only for a non-null
        // item and carries that item's key.
        if (currentItem != null) currentItem.DidDeselect();
        currentItem = item;
        if (currentItem != null)
        {
            currentItem.DidSelect();
            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_SELECT_" + item.key));
        }
    }

    private void DidSelect()
    {
        selected = true;
        ChangeRowColor(selected, CanBuyItem());
    }

    private void DidDeselect()
    {
        selected = false;
        ChangeRowColor(selected, CanBuyItem());
    }

    void CollapseGroup()
    {
        titleText.color = new Color(1, 0.8117647f, 0.4117647f);
        var outline = titleText.GetComponent<Outline>();
        outline.enabled = false;
        expandSign.transform.rotation = Quaternion.Euler(0, 0, 0);
        // Each child's slide-in is stopped before the source takes the row back, because the
        // source destroys the row.
        foreach (ShopItem item in expansionChildren)
        {
            item.ClearAnimation();
            source.ReturnItemForKey(item, item.key);
        }
        expansionChildren.Clear();
    }

    void ExpandGroup()
    {
        titleText.color = Color.white;
        var outline = titleText.GetComponent<Outline>();
        outline.enabled = true;
        outline.effectColor = new Color(255, 0, 0);
        expandSign.transform.rotation = Quaternion.Euler(0, 0, -90);

        // Children are inserted directly below this row. With this row at sibling index 3, the
        // first child goes to index 4 and the second to index 5.
        int mySiblingIndex = transform.GetSiblingIndex();
        int i = 0;
        foreach (ShopUpgradeItem childItem in itemGroup.children)
        {
            ShopItem item = source.ItemForKey(childItem.key);
            item.transform.SetParent(this.transform.parent);
            item.transform.SetSiblingIndex(mySiblingIndex + (i + 1));
            expansionChildren.Add(item);
            // Children sit one level deeper. Each one starts 0.1 s after the previous one, so the
            // delays are 0, 0.1 and 0.2 s.
            item.ChildLevel = ChildLevel + 1;
            item.ShowItem(0.1f * i);
            i++;
        }
    }

    void UpdateFrameSize()
    {
        // Indents the left edge by 33 units per level and shifts the row one width to the left, so
        // AnimateIn can slide it into place.
        transformRect.offsetMin = new Vector2(ChildOffsetPerLevel * _childLevel, transformRect.offsetMin.y);
        transformRect.anchoredPosition = new Vector2(-transformRect.rect.width, 0);
    }

    void ClearAnimation()
    {
        if (showRoutine != null)
        {
            StopCoroutine(showRoutine);
            showRoutine = null;
        }
    }

    void ShowItem(float delay)
    {
        ClearAnimation();
        showRoutine = StartCoroutine(AnimateIn(delay));
    }

    IEnumerator AnimateIn(float delay)
    {
        yield return new WaitForSeconds(delay);
        Vector2 targetVector = new Vector2(ChildOffsetPerLevel * 0.5f, 0) * _childLevel;
        // Each frame closes 60% of the remaining gap. Within 0.2 units the row snaps to the
        // target, which is 16.5 for a first-level child. The handle is then cleared.
        while (Vector2.Distance(transformRect.anchoredPosition, targetVector) > 0.2f)
        {
            transformRect.anchoredPosition = Vector2.Lerp(transformRect.anchoredPosition, targetVector, 0.6f);
            yield return null;
        }
        transformRect.anchoredPosition = targetVector;
        yield return null;
        showRoutine = null;
    }

    public void Refresh()
    {
        // Reads the stored level for this row's key, then sets the rating bar from the progress of
        // the item or group that matches the row type.
        currentLevel = PlayerData.Instance.LevelForKey(key);
        float progress = 0;
        if (type == ShopItemType.Single)
        {
            progress = item.Progress();
        }
        else
        {
            progress = itemGroup.Progress();
        }

        ratings.SetRating(progress, 0);

        //If single change color
        if (type == ShopItemType.Single)
        {
            ChangeRowColor(selected, CanBuyItem());
        }
        else
        {
            ChangeExpandIndicatorColor();
        }
    }

    public void ChangeExpandIndicatorColor()
    {
        bool buyable = false;
        // The indicator turns green if any child can be bought, and the loop stops at the first
        // such child. A group with no children keeps the plain sprite.
        foreach (ShopUpgradeItem item in itemGroup.children)
        {
            if (CanBuyItem(item))
            {
                buyable = true;
                break;
            }
        }

        if (buyable)
        {
            expandSign.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("baseui_expand_indicator_green", typeof(Sprite));
        }
        else
        {
            expandSign.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("baseui_expand_indicator", typeof(Sprite));
        }
    }

    /// <summary>
    /// buyable chooses the green set of sprites and appends _green to the rating background name.
    /// selected chooses the highlighted row sprite within that set.
    /// </summary>
    public void ChangeRowColor(bool selected, bool buyable)
    {
        // Buyable
        if (buyable)
        {
            ratingBg.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.ratingBackground + "_green", typeof(Sprite));
            ratingBg.SetNativeSize();

            titleText.color = new Color(0.8352941f, 1, 0.79607844f);
            var outline = titleText.GetComponent<Outline>();
            outline.enabled = false;
            if (selected)
            {
                backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_green_selected", typeof(Sprite));
            }
            else
            {
                backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_green", typeof(Sprite));
            }
        }
        else
        {
            ratingBg.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.ratingBackground, typeof(Sprite));
            ratingBg.SetNativeSize();

            titleText.color = new Color(0.8980392f, 0.36078432f, 0.09803922f);
            var outline = titleText.GetComponent<Outline>();
            outline.enabled = false;

            if (selected)
            {
                backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_sub_selected", typeof(Sprite));
            }
            else
            {
                backgroundImage.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("shop_row_sub", typeof(Sprite));
            }
        }
    }
}
