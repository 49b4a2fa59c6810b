/*
 * Declares a list view row over a base syvelinGui3dEveRowProController, adding a pop-up click
 * callback, a child click callback, an icon setter and arrow, timer, disable and hide flags.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowListViewProController : syvelinIGui3dBaseController
    {
    syvelinGui3dEveRowListViewProEvent onListViewPopUpClick { get; set; }

    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }

    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    bool isArrowSubMenuVisible { get; set; }

    bool isTimerMode { get; set; }

    bool IsDisable { get; set; }
    bool IsHide { get; set; }
    #endregion
    #region METHODS
    void SetIcon(IconModel icon);
    #endregion
}
