/*
 * Event list row that wraps a base row and raises pop-up and child-component click events. It also
 * carries visibility, disable and timer-mode switches and an icon setter.
 */
using static syvelin.Eden.SceneGraph;

public interface syvelinIGui3dEveEventListViewProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveEventListViewProEvent onListViewPopUpClick { set; get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { set; get; }
    bool isArrowSubMenuVisible { set; get; }
    bool isTimerMode { get; set; }
    bool IsDisable { get; set; }
    bool IsHide { get; set; }
    void SetIcon(IconModel icon);
}
