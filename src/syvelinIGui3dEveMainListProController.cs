/*
 * Main list that shows and hides itself, takes items through AddItem and clears them with
 * RemoveAllItems. It reports animation start and end and option clicks.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveMainListProController : syvelinIGui3dBaseController
{
    void Show();
    void Hide();
    void AddItem(syvelinIGui3dBaseController item);
    /// <summary>
    /// destroy defaults to true when omitted.
    /// </summary>
    void RemoveAllItems(bool destroy = true);
    bool hideTextOnShow { set; get; }
    bool hideTextOnHide { set; get; }
    int ChildCount { get; }
    int lastIconClicked { set; get; }
    bool isEditable { set; get; }
    bool isHide { get; }

    syvelinIGui3dListProController list { get; }
    syvelinGui3dEveMainListAnimationProEvent onEndAnimation { get; set; }
    syvelinGui3dEveMainListAnimationProEvent onStartAnimation { get; set; }
    syvelinGui3dEveMainListProEvent onOptionClickedCallback { set; get; }
}
