/*
 * Declares a menu control contract. It has a label, a float itemHeight alongside an int
 * itemPixelHeight, and an orientation flag. It also exposes the item count, title and scroll bars,
 * viewport create and destroy calls, item add and clear calls, two best-fit sizing calls, and a
 * selection-changed callback slot.
 */
using UnityEngine;

public interface syvelinIGui3dMenuProController : syvelinIGui3dBaseController
{
    string label { get; set; }
    float itemHeight { get; set; }
    int itemPixelHeight { get; set; }
    bool horizontal { get; set; }
    // ----
    int itemsCount { get; }
    // ----
    syvelinIGui3dTitleBarProController titleBar { get; }
    syvelinIGui3dScrollBarProController scrollBar { get; }
    // ----
    void CreateViewPort();
    void DestroyViewPort();
    // ----
    void AddItem(syvelinIGui3dBaseController oItem);
    void RemoveAllItems();
    // ----
    void BestFitFromCount(int count);
    void BestFitFromHeight(float height);

    // ----
    syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback { get; set; }
}
