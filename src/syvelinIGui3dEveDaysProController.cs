using static syvelin.Eden.SceneGraph;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contract for a row of day buttons whose selection is held as a bitmask.
/// </summary>
public interface syvelinIGui3dEveDaysProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// 	This property represent selected day in bitmask
    /// </summary>
    int selectedDay { set; get; }

    /// <summary>
    /// 	This field represent the override of day clicked event method.
    /// </summary>
    syvelinGui3dEveDaysChangeProEvent onDayChangeCallback { set; get; }

    /// <summary>
    /// 	This field represent the override changed days event method.
    /// </summary>
    syvelinGui3dEveDaysChangeProEvent onDaysChangeCallback { set; get; }

    /// <summary>
    /// 	This property indicate if the days component is in edit mode or not.
    /// </summary>
    bool editMode { set; get; }

    /// <summary>
    /// A list of int that represent a day in bitmask
    /// </summary>
    List<int> GetSelectedDayList { get; }

}
