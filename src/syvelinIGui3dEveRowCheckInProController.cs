/*
 * Declares a check-in row over a base syvelinGui3dEveRowProController, adding a pop-up click
 * callback, a child click callback, an icon setter and arrow, timer, disable and hide flags.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowCheckInProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowCheckInProEvent onCheckInPopUpClick { get; set; }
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
