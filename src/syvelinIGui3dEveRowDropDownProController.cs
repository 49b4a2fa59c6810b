/*
 * Declares a drop-down row whose items are added one at a time by name, optionally with a colour,
 * a texture with a Vector4 transform, or both. Items are read back by index through GetItem and
 * chosen through the int selectedItem. ClearAllItems empties the list and countItems reports how
 * many items it holds.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowDropDownProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool isReadOnly { get; set; }
    bool isOnlyText { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool useTimerUI { get; set; }
    bool isTimerMode { get; set; }
    syvelinGui3dEveRowDropDownProEvent onSelectionChangedCallback { get; set; }
    syvelinGui3dEveRowProEvent onClickedCallback { get; set; }
    #endregion
    #region METHODS
    int selectedItem { get; set; }
    int countItems { get; }

    void DisableDropDownArrow(bool disable);
    void ClearAllItems();
    void AddItem(string name);
    void AddItem(string name, Color color);
    void AddItem(string name, Texture2D texture, Vector4 textureTransform);
    void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform);

    void DisableAllInteraction(bool value);

    /// <summary>
    /// Returns the Item type nested in the concrete syvelinGui3dDropDownProController rather than
    /// an interface type.
    /// </summary>
    syvelinGui3dDropDownProController.Item GetItem(int index);
    #endregion

}
