using static syvelin.Eden.SceneGraph;
using System;
using UnityEngine;

/// <summary>
/// Contract for a date-only picker that only reports back when the user goes back.
/// </summary>
public interface syvelinIGui3dEveDatePickerProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// 	This method implements date setter.
    /// </summary>
    /// <param name="date">date you want to set</param>
    void SetValue(DateTime date);

    /// <summary>
    /// 	This method implements date getter.
    /// </summary>
    /// <returns>current date</returns>
    DateTime GetValue();

    /// <summary>
    /// 	This field represent the override of back clicked event method.
    /// </summary>
    syvelinGui3dEveDatePickerProEvent onBackCallback { get; set; }

}
