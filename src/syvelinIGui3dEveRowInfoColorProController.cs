/*
 * Declares a row that shows a colour set by SetColor and an int set by SetValue. It has blinking,
 * map size and text scale settings, a value change callback, and an inner component typed only as
 * syvelinIGui3dBaseController.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowInfoColorProController : syvelinIGui3dBaseController
{
    #region PROPERTIES
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    syvelinGui3dEveRowInfoColorProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isBlinking { get; set; }
    bool isTimerMode { get; set; }
    float mapHSize { get; set; }
    float textScaleFactor { get; set; }
    syvelinIGui3dBaseController component { get; }

    #endregion

    #region METHODS
    void SetColor(Color newColor);
    void SetValue(int value);

    /// <summary>
    /// customScale defaults to 0.75f when the caller omits it.
    /// </summary>
    void SetIcon(IconModel icon, float customScale = 0.75f);
    #endregion
}
