/*
 * Declares a list control contract that adds to the base controller: horizontal, scrollable,
 * outline and centering flags, an item count, a border mesh, the child list, the content area and
 * a scroll bar. It also has user data per item, item add and remove calls, reordering, content
 * alignment and two callback slots.
 */
using UnityEngine;
using System.Collections.Generic;

public interface syvelinIGui3dListProController : syvelinIGui3dBaseController
{
    bool horizontal { get;  set; }
    bool scrollable { get;  set; }
    bool outline { get;  set; }
    bool centerItems { get; set; }
    int count { get; }
    syvelinGui3dMeshBorder border { get; }
    List<syvelinIGui3dBaseController> children { get; }
    Vector3 contentArea { get; }
    syvelinIGui3dScrollBarProController scrollBar { get; }
    // ----
    void AttachCropCamera(Camera oCamera);
    Camera DetachCropCamera();
    // ----
    void SetItemUserData(syvelinIGui3dBaseController oItem, object userData);
    object GetItemUserData(syvelinIGui3dBaseController oItem);
    // ----
    void AddItem(syvelinIGui3dBaseController oItem, object userData = null, bool inverted = false);
    void AddItem(syvelinIGui3dBaseController oItem, Vector2 offsetPosition, object userData = null, bool inverted = false);
    void RemoveItem(syvelinIGui3dBaseController oItem, bool bDestroy = true);
    void RemoveAllItems(bool bDestroy = true);
    void Reorder(bool bRecompute = false);
    void ReorderFromContentSize();
    void AlignContent(bool bBottom = true);
   
    // ---
    syvelinGui3dListProEvenContentUpdate onContentUpdateCallback { get; set; }
    syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback { get; set; }
}
