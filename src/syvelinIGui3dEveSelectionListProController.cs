/*
 * Selection list whose rows come from addItem, which takes a text, an ESelectionRowItemType and an
 * input value that defaults to an empty string. Its two delegates report either a selected index
 * or an edited string with its row index.
 */
using UnityEngine;

public interface syvelinIGui3dEveSelectionListProController : syvelinIGui3dBaseController {
    syvelinIGui3dEveSelectionListProSelectionEvent onSelectionChange { get; set; }
    syvelinIGui3dEveSelectionListProTextEvent onTextChange { get; set; }
    void addItem(string text, ESelectionRowItemType itemType, string inputValue = "");
    Color32 itemsBackgroundColor { get; set; }
    Vector3 baseItemSizeFromItemSize(float itemSizeY);
    bool eveListStyle { get; set; }

}

public delegate void syvelinIGui3dEveSelectionListProSelectionEvent(syvelinIGui3dEveSelectionListProController sender, int selectedIndex);
public delegate void syvelinIGui3dEveSelectionListProTextEvent(syvelinIGui3dEveSelectionListProController sender, string value, int index);
