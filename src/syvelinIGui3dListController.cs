/*
 * Declares what a 3D list control exposes on top of its base controller contract. It has scroll
 * flags, and a driver object with a size, a normalized position and an offset. It also has the
 * child list with an overall size, selected and last item queries, a cursor item with a color and
 * an enable flag, and four callback slots. Calls cover adding, removing and reordering items,
 * camera attachment, selection by index or GameObject, and a forced update. The crop and align
 * camera pairs each attach a Camera and detach one as a return value.
 */
using UnityEngine;
using syvelin.Unity;
using System.Collections.Generic;

public interface syvelinIGui3dListController : syvelinIGui3dBaseController
{
    bool scrollHorizontal { get; set; }
    bool scrollVertical { get; set; }
    //----
    GameObject driver { get; }
    Vector3 driverSize { get; }
    Vector3 driverNormalizedPosition { get; }
    Vector3 driverOffset { get; set; }
    //----
    List<syvelinIGui3dBaseController> children { get; }
    Vector3 size { get; set; }
    //----
    int selectedIndex { get; }
    syvelinIGui3dBaseController selectedItem { get; }
    int lastIndex { get; }
    syvelinIGui3dBaseController lastItem { get; }
    //----
    syvelinIGui3dItem cursor { get; }
    Color selectionColor { get; set; }
    bool cursorEnabled { get; set; }

    syvelinGui3dListOnSelectionChangeCallback onSelectionChangeCallback { get; set; }
    syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateStartCallback { get; set; }
    syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateCallback { get; set; }
    syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateStopCallback { get; set; }

    /// <summary>
    /// ReorderVertically takes a height for each child, keyed by its controller, and
    /// ReorderHorizontally takes the matching width map; ReorderFromContentSize takes no map at
    /// all.
    /// </summary>
    void ReorderVertically(Dictionary<syvelinIGui3dBaseController, float> heights);
    void ReorderHorizontally(Dictionary<syvelinIGui3dBaseController, float> widths);
    void ReorderFromContentSize();
    void RemoveGui3dItem(syvelinIGui3dBaseController oItem);
    void RemoveAllItems(bool bDestroy = true);
    void AddGui3dItem(syvelinIGui3dBaseController oItem, Vector3 pos, Vector3 size, bool inverted = false);
    // ----
    void AttachCropCamera(Camera oCamera);
    Camera DetachCropCamera();
    // -----
    void AttachAlignCamera(Camera oCamera, syvelinAlignUtility.EMode eMode, bool extend = false);
    Camera DetachAlignCamera();
    // ----
    void SelectItemByIndex(int index);
    void SelectItem(GameObject oObj);
    // ----
    void ForceUpdate();
}
