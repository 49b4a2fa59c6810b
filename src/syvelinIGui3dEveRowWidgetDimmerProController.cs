/*
 * Dimmer row that combines a bool switch and a float slider in one control. The switch side has an
 * EGfxSwitchMode, off and on icons set together, and its own value-change callback. The slider
 * side has min, max, step, digits and suffix, plus a sliderValue that has only a getter and is
 * written through SetSliderValue. The delegate at the end is the callback type both sides use,
 * passing only the sender.
 */
using System.Collections.Generic;

public interface syvelinIGui3dEveRowWidgetDimmerProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool GetSwitchValue();
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    EGfxSwitchMode switchMode { get; set; }
    void SetSwitchValue(bool newValue);
    void SetIcon(IconModel iconOff, IconModel iconOn);
    void DisableAllInteraction(bool value);
    syvelinIGui3dEveRowWidgetDimmerProEvent onSwitchValueChangeCallback { get; set; }
    syvelinIGui3dEveRowWidgetDimmerProEvent onSliderValueChangeCallback { get; set; }
    syvelinIGui3dEveRowWidgetDimmerProEvent onBuildTimerInterface { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    List<IconModel> GetIcons();
    syvelinIGui3dMeshText switchText { get; }
    string suffix { get; set; }
    int digits { get; set; }
    float min { get; set; }
    float max { get; set; }
    float step { get; set; }
    float sliderValue { get; }
    float zHeigthNumericPad { get; set; }

    void SetSliderValue(float value);
    float GetSliderValue();
}
public delegate void syvelinIGui3dEveRowWidgetDimmerProEvent(syvelinIGui3dEveRowWidgetDimmerProController sender);
