/*
 * Declares a form row over a base syvelinGui3dEveRowProController, adding a form pop-up click
 * callback, a child click callback, an icon setter and hide, disable and timer-mode flags.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowFormProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowFormProEvent onFormPopUpClick { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    #endregion
    #region METHODS
    void SetIcon(IconModel icon);
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }

    #endregion

}
