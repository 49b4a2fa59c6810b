/*
 * Declares a browser row exposing its base row as the concrete syvelinGui3dEveRowProController. It
 * adds an open-browser callback, an icon setter and hide, disable and timer-mode flags.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowBrowserProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    syvelinGui3dEveRowBrowserProEvent onOpenBrowserCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    #endregion
    #region METHODS
    void SetIcon(IconModel icon);
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }

    #endregion

}
