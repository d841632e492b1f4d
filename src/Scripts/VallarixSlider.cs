/*
 * Holds a keyed set of menu items laid out in a row along one axis and tracks which item is
 * centered and which is selected. It moves the child container so that a chosen item sits at the
 * container origin. Items register themselves. Each one is parented under the container,
 * positioned from its index, and may become the centered item, and then the container's scroll
 * limits and scales are refreshed. Selection and centering changes are reported through two
 * events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Size, margin and direction are read by the container in its Awake, so they need to be set before
/// that runs.
/// </summary>
public class VallarixSlider : MonoBehaviour {
    public Directions Direction;
    public bool DisableTap;
    public bool DisableDrag;
    public VallarixSliderMenuItemContainer SliderMenuItemContainerScript;
    public float SlideFactor = 0.3f;
    public bool ScaleCenteredItem;
    public float CenteredItemScaleFactor;
    public bool CenterSelectedItemFirst = true;
    public bool IsItemsGenerated = false;
    public Transform ItemToBeGenerated;
    public int SliderMenuItemSize;
    public int SliderMenuItemMargin;
    public int SliderMenuItemOffset;
    public int MomentumThreshold;

    #region Events

    public delegate void VallarixSliderMenuItemDelegate(VallarixSliderMenuItem item);
    public event VallarixSliderMenuItemDelegate SliderMenuItemSelected;
    public event VallarixSliderMenuItemDelegate CenteredSliderMenuItemChanged;

    #endregion
    #region Properties
    public Dictionary<int, VallarixSliderMenuItem> SliderMenuItems {
        get;
        set;
    }

    private int _selectedSliderMenuItem;
    public int SelectedSliderMenuItem {
        get { return _selectedSliderMenuItem; }
        // The setter fires SliderMenuItemSelected. The index must already be a key, or the
        // dictionary lookup throws KeyNotFoundException.
        set {
            _selectedSliderMenuItem = value;
            FireSliderMenuItemSelected(SliderMenuItems[_selectedSliderMenuItem]);
        }
    }
    public VallarixSliderMenuItem ActiveSliderMenuItem {
        get { return SliderMenuItems[_selectedSliderMenuItem]; }
    }
    public VallarixSliderMenuItem PreviousActiveSliderMenuItemOnScene {
        get;
        set;
    }
    public int SliderMenuItemCount {
        get;
        set;
    }
    private VallarixSliderMenuItem _centeredSliderMenuItem;
    public VallarixSliderMenuItem CenteredSliderMenuItem {
        get { return _centeredSliderMenuItem; }
        // Saves the old item before replacing it. The changed event fires on every assignment,
        // even when the same item is assigned again.
        set {
            PreviousActiveSliderMenuItemOnScene = _centeredSliderMenuItem;
            _centeredSliderMenuItem = value;
            FireCenteredSliderMenuItemChanged(_centeredSliderMenuItem);
        }
    }
    #endregion

    public void Awake() {
        SliderMenuItemContainerScript = GetComponentInChildren<VallarixSliderMenuItemContainer>();
    }

    /// <summary>
    /// Registration needs Awake to have found the container, because items are parented to it.
    /// Adding a second item with an existing Index throws ArgumentException from the dictionary.
    /// </summary>
    public void RegisterSliderMenuItem(VallarixSliderMenuItem item) {
        if (SliderMenuItems == null) {
            SliderMenuItems = new Dictionary<int, VallarixSliderMenuItem>();
        }
        item.transform.parent = SliderMenuItemContainerScript.transform;
        SliderMenuItems.Add(item.Index, item);
        PlaceSliderMenuItem(item);
        SliderMenuItemCount++;
        if (IsItemsGenerated) {
            switch (Direction) {
                case Directions.Vertical:
                {
                    // With generated items, an item whose own position plus the container's offset
                    // is exactly zero on the axis is already centered.
                    if (Math.Abs((item.transform.localPosition.y + item.transform.parent.localPosition.y) - 0f) < float.Epsilon) {
                        CenteredSliderMenuItem = item;
                    }
                    break;
                }

                case Directions.Horizontal:
                {
                    if (Math.Abs((item.transform.localPosition.x + item.transform.parent.localPosition.x) - 0f) < float.Epsilon) {
                        CenteredSliderMenuItem = item;
                    }
                    break;
                }
            }
        }
        // Item 0 snaps the container, with no animation, so that this item sits at the origin, and
        // it then becomes the centered item.
        if (item.Index == 0) {
            StartCoroutine(SliderMenuItemContainerScript.FixScreen(Direction == Directions.Vertical ? -item.transform.localPosition.y : -item.transform.localPosition.x, true));
            CenteredSliderMenuItem = item;
        }
        // Runs after the count is incremented, so the scroll limit includes this item.
        SliderMenuItemContainerScript.RecalculateMinPoint();
        if (ScaleCenteredItem) {
            SliderMenuItemContainerScript.UpdateMenuItemScales();
        }
    }

    public void PlaceSliderMenuItem(VallarixSliderMenuItem item) {
        Vector3 position = item.transform.localPosition;
        // The position is the index times the item pitch plus the offset. For example, size 100,
        // margin 20, offset 0 and index 3 give 360.
        int distance = item.Index * (SliderMenuItemSize + SliderMenuItemMargin) + SliderMenuItemOffset;
        if (Direction == Directions.Horizontal) {
            position.x = distance;
        }
        else {
            position.y = distance;
        }
        item.transform.localPosition = position;
    }

    public void AddSliderMenuItemToEnd() {
    }

    public void AddSliderMenuItemToUp() {
    }

    /// <summary>
    /// Marks the item as centered right away. The container then glides to it in FixedUpdate, or
    /// jumps there when isJump is true.
    /// </summary>
    public void GoToItem(VallarixSliderMenuItem item, bool isJump = false) {
        CenteredSliderMenuItem = item;
        switch (Direction) {
            case Directions.Vertical:
                StartCoroutine(SliderMenuItemContainerScript.FixScreen(-item.transform.localPosition.y, isJump));
                break;
            case Directions.Horizontal:
                StartCoroutine(SliderMenuItemContainerScript.FixScreen(-item.transform.localPosition.x, isJump));
                break;
        }
    }

    public void FireSliderMenuItemSelected(VallarixSliderMenuItem item) {
        if (SliderMenuItemSelected != null) {
            SliderMenuItemSelected(item);
        }
    }

    public void FireCenteredSliderMenuItemChanged(VallarixSliderMenuItem item) {
        if (CenteredSliderMenuItemChanged != null) {
            CenteredSliderMenuItemChanged(item);
        }
    }
}
