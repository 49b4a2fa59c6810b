using static syvelin.Eden.SceneGraph;
using UnityEngine;

/// <summary>
/// Contract for a dropdown row whose entries are built at runtime with AddItem.
/// </summary>
public interface syvelinIGui3dEveDynamicProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// Shows a dropdown composed with each item setted using method: AddItem(...) below.
    /// </summary>
    int selectedItem { get; set; }

    /// <summary>
    /// Valid indexes for selectedItem and GetItem run from 0 to countItems - 1.
    /// </summary>
    int countItems { get; }
    void DisableDropDownArrow(bool disable);
    /// <summary>
    /// Clear the items before filling the list again, otherwise AddItem keeps adding to the end.
    /// </summary>
    void ClearAllItems();
    void AddItem(string name);
    void AddItem(string name, Color color);
    /// <summary>
    /// textureTransform is a Vector4 that sets how the texture is placed on the item.
    /// </summary>
    void AddItem(string name, Texture2D texture, Vector4 textureTransform);
    void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform);
    void DisableAllInteraction(bool value);
    syvelinGui3dDropDownProController.Item GetItem(int index);

    /// <summary>
    /// 	This field represent the override of event method you want to occur when the user click on one of items in the dropdown: (syvelinGui3dEveDynamicProEvent(<Type> sender))
    /// </summary>
    syvelinGui3dEveDynamicProEvent onSelectionChangedCallback { set; get; }

    /// <summary>
    /// The row that hosts the dropdown, exposed so callers can style it.
    /// </summary>
    syvelinGui3dEveRowProController baseItemRow { get; }

    /// <summary>
    /// 	This field represent the override of event you can override when the user click on non-interactive components.:  (eew syvelinGui3dEveRowChildComponentProEvent(<Type> sender, int id))
    /// </summary>
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    bool isFeedbackBarVisible { set; get; }
    bool isArrowSubMenuVisible { set; get; }

    bool isReadOnly { set; get; }
    bool IsHide { set; get; }
    bool IsDisable { set; get; }
    /// <summary>
    /// useTimerUI turns the timer look on, and isTimerMode controls whether the row is in timer
    /// mode.
    /// </summary>
    bool useTimerUI { set; get; }
    bool isTimerMode { get; set; }

}
