/*
 * Seat selector built around an indexed list of items. AddItem adds a name, with an optional
 * colour and an optional texture plus a Vector4 texture transform. ClearAllItems empties the list,
 * countItems and GetItem read it, and selectedItem holds the chosen index.
 * onSelectionChangedCallback reports selection changes, and flags cover read-only, hidden,
 * disabled and timer use.
 */
using UnityEngine;

public interface syvelinIGui3dEveSeatProController : syvelinIGui3dBaseController {
    int selectedItem { get; set; }
    int countItems { get; }
    void SetIcon(IconModel icon);
    void DisableDropDownArrow(bool disable);
    void ClearAllItems();
    void AddItem(string name);
    void AddItem(string name, Color color);
    void AddItem(string name, Texture2D texture, Vector4 textureTransform);
    void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform);
    void DisableAllInteraction(bool value);
    syvelinGui3dDropDownProController.Item GetItem(int index);
    syvelinGui3dEveSeatProEvent onSelectionChangedCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool isReadOnly { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool useTimerUI { get; set; }
    bool isTimerMode { get; set; }

}
