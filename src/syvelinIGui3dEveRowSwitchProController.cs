/*
 * Switch row holding a bool value that can also be read as text through GetValueAsString. SetIcon
 * takes an off icon and an on icon together, and GetIcons returns them as a list. The row adds a
 * blinking flag, an EGfxSwitchMode, an onBuildTimerInterface callback, and access to its text mesh
 * and inner component.
 */
using System.Collections.Generic;

public interface syvelinIGui3dEveRowSwitchProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool GetValue();
    void SetValue(bool newValue);
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool isBlinking { get; set; }
    EGfxSwitchMode switchMode { get; set; }
    void SetIcon(IconModel iconOff, IconModel iconOn);
    void DisableAllInteraction(bool value);
    syvelinGui3dEveRowSwitchProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowSwitchProEvent onBuildTimerInterface { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    List<IconModel> GetIcons();
    syvelinIGui3dMeshText switchText { get; }
    syvelinIGui3dBaseController component { get; }
    string GetValueAsString();
}
