/*
 * Declares a pulse row holding a bool value read by GetValue and written by SetValue. It has
 * separate click and value change callbacks, plus an icon, blinking, timer mode, interaction
 * settings and an inner component.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowPulseProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }

    syvelinGui3dEveRowProEvent onClickedCallback { get; set; }
    syvelinGui3dEveRowPulseProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool isBlinking { get; set; }
    syvelinIGui3dBaseController component { get; }
    #endregion
    #region METHODS
    bool GetValue();
    void SetValue(bool newValue);
    IconModel GetIcon();
    void DisableAllInteraction(bool value);
    void SetIcon(IconModel icon);
    #endregion

}
