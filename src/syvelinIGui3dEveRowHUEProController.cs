/*
 * Declares a row typed by a HueLightType that combines an on/off switch, a Color32 colour with
 * brightness, and a list of Color32 presets over a base row. The switch is read through
 * SwitchValue and written through SetSwitchState. Colour pop-up clicks, brightness changes and
 * switch changes each have their own callback.
 */
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveRowHUEProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool SwitchValue { get; }

    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }

    List<UnityEngine.Color32> presets { get; }

    Color32 getBrightness();

    Color32 GetColor { get; }

    HueLightType lightType { get; set; }

    #endregion

    #region METHODS

    syvelinGui3dEveHUERowProEvent onColorPopUpClick { get; set; }
    syvelinGui3dEveHUERowProEvent onBrightnessValueChange { get; set; }
    syvelinGui3dEveHUERowProEvent onSwitchChangeValue { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    IconModel GetIcon();
    void DisableAllInteraction(bool value);
    /// <summary>
    /// ignoreBrightness defaults to true when the caller omits it.
    /// </summary>
    void setColor(Color32 color, bool ignoreBrightness = true);
    void SetIcon(IconModel icon);
    void SetSwitchState(bool value);

    float Brightness();
    #endregion

}
