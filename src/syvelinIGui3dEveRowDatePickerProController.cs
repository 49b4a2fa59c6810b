/*
 * Declares a date picker row whose Value is a System.DateTime. It has a dateOnly flag and a value
 * change callback on top of a base row.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowDatePickerProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowDatePickerProEvent onValueChange { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool dateOnly { get; set; }
    System.DateTime Value { get; set; }
    #endregion
    #region METHODS
    #endregion

}
