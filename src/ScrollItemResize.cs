/*
 * Toggles a scroll row between a selected look (red tint and selectedSize minimum width) and a
 * deselected look (white and deselectedSize). It notifies an optional IScrollItem delegate after
 * each change.
 */
using UnityEngine;
using PotionPunch.UI;
using UnityEngine.UI;
using Lanretor.AssetLoader;

public class ScrollItemResize : MonoBehaviour
{
    public int index;
    public float selectedSize;
    public float deselectedSize;
    public LayoutElement layoutElement;

    bool isSelected;
    public IScrollItem scrollItemDelegate;

    void Awake()
    {
        // The row starts flagged as selected, but its look only changes when Select or Deselect
        // runs.
        isSelected = true;
    }

    void Update()
    {
    }

    public void Select()
    {
        GetComponent<Image>().color = Color.red;
        layoutElement.minWidth = selectedSize;
        isSelected = true;

        if (scrollItemDelegate != null)
        {
            scrollItemDelegate.DidSelect();
        }
    }

    public void Deselect()
    {
        GetComponent<Image>().color = Color.white;
        layoutElement.minWidth = deselectedSize;
        isSelected = false;

        if (scrollItemDelegate != null)
        {
            scrollItemDelegate.DidDeselect(true);
        }
    }

}
