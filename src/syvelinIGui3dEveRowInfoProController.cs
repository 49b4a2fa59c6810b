/*
 * Declares an info row whose value is a string read by GetValue and written by SetValue. It adds a
 * Color32 text colour, blinking, text scale, map size and map template settings over a base row.
 */
using UnityEngine;
public interface syvelinIGui3dEveRowInfoProController : syvelinIGui3dBaseController
{
    #region PROPERTIES
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    Color32 textColor { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool isBlinking { get; set; }
    float textScaleFactor { get; set; }
    float mapHSize { get; set; }
    /// <summary>
    /// The inner component is typed only as syvelinIGui3dBaseController.
    /// </summary>
    syvelinIGui3dBaseController component { get; }

    bool isInMapTemplate { get; set; }
    #endregion

    #region METHODS
    string GetValue();
    void SetValue(string newValue);
    #endregion
}
