/*
 * Declares an RGB row combining an on/off switch, a colour with brightness, and a list of Color32
 * presets over a base row. The colour is readable as Color32 or HSLColor and writable from either.
 * Colour pop-up clicks, brightness changes and switch changes each have their own callback.
 */
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveRowRGBProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool SwitchValue { get; }

    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }

    List<UnityEngine.Color32> presets { get; }

    /// <summary>
    /// This is a method, while GetColor and GetHSLColor are properties that return the colour
    /// without a brightness step in their name.
    /// </summary>
    Color32 getColorWithBrightness();

    Color32 GetColor { get; }
    HSLColor GetHSLColor { get; }

    #endregion

    #region METHODS

    syvelinGui3dEveRGBRowProEvent onColorPopUpClick { get; set; }
    syvelinGui3dEveRGBRowProEvent onBrightnessValueChange { get; set; }
    syvelinGui3dEveRGBRowProEvent onSwitchChangeValue { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    IconModel GetIcon();
    void DisableAllInteraction(bool value);
    /// <summary>
    /// ignoreBrightness defaults to true when omitted. The HSLColor overload below takes no such
    /// flag.
    /// </summary>
    void setColor(Color32 color, bool ignoreBrightness = true);
    void setColor(HSLColor color);
    void SetIcon(IconModel icon);
    void SetSwitchState(bool value);

    float Brightness();
    #endregion

}
