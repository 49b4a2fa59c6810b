/*
 * Tuner row whose value is a double, set and read through SetValue and GetValue, while minValue,
 * maxValue and increment are floats. The display is shaped by numberOfDigit, measurementUnit, a
 * list of msTextFormat entries and a flag that forces the text font size. valueChangeOnUp,
 * keepOpen and DispatchEvents sit beside onValueChangeCallback as the ways changes are reported.
 */
using System.Collections.Generic;
using UnityEngine;
using static syvelin.Eden.SceneGraph;

public interface syvelinIGui3dEveRowTunerProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool valueChangeOnUp { get; set; }
    bool isVertical { get; set; }
    bool forceTextValueFontSize { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool isTimerRow { get; set; }
    bool keepOpen { get; set; }
    float maxValue { get; set; }
    float minValue { get; set; }
    float increment { get; set; }
    float zHeigthNumericPad { get; set; }
    int numberOfDigit { get; set; }
    syvelinGui3dEveRowTunerProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    syvelinIGui3dMeshText textValue { get; }
    List<msTextFormat> TextFormat { get; set; }
    string measurementUnit { get; set; }
    void DisableAllInteraction(bool value);
    void setIcons(IconModel componentIcon, IconModel rightIcon, IconModel leftIcon);
    void DispatchEvents();
    void SetValue(double value);
    double GetValue();

}
