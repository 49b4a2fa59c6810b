/*
 * Declares a remote control row over a base syvelinGui3dEveRowProController, adding a pop-up click
 * callback, a child click callback, an icon setter and lowercase isDisable and isHide flags beside
 * arrow and timer flags.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowRemoteControlProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRemoteControlRowProEvent onRemoteControlPopUpClick { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool isTimerMode { get; set; }
    bool isDisable { get; set; }
    bool isHide { get; set; }
    #endregion
    #region METHODS
    void SetIcon(IconModel icon);
    #endregion
}
