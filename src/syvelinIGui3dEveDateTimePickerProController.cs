using static syvelin.Eden.SceneGraph;
using System;
using UnityEngine;

/// <summary>
/// Contract for a picker that edits either a date range or a time offset, depending on the mode set
/// with SetMode.
/// </summary>
public interface syvelinIGui3dEveDateTimePickerProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// 	This method implements date setter method based on his own date object.
    /// </summary>
    /// <param name="date">date you want set</param>
    /// <param name="isMinValue">it indicates if it is date start o date end</param>
    void SetValue(DateTime date, bool isMinValue = true);

    /// <summary>
    /// 	This method implements time span setter method. You can decide if you want set minutes or hours.
    /// </summary>
    /// <param name="offset">offset you want set</param>
    /// <param name="inMinutes">it indicate flag about your choice to set hours or minutes</param>
    void SetValue(TimeSpan offset, bool inMinutes = false);

    /// <summary>
    /// 	This method implements calendar bounds setter method.
    /// </summary>
    /// <param name="minDate">minimum date limit</param>
    /// <param name="maxDate">maximum date limit</param>
    void SetCalendarMinMaxDate(DateTime? minDate = null, DateTime? maxDate = null);

    /// <summary>
    /// 	This field represent the override of cancel clicked event method.
    /// </summary>
    syvelinGui3dEveDateTimePickerProEvent onCancelCallback { get; set; }

    /// <summary>
    /// 	This field represent the override of confirm clicked event method.
    /// </summary> 
    syvelinGui3dEveDateTimePickerProEvent onOkCallback { get; set; }

    /// <summary>
    /// 	This method returns current date.
    /// </summary>
    /// <returns>current datetime</returns>
    DateTime GetCurrentDateTime();

    /// <summary>
    /// 	This method returns current offset.
    /// </summary>
    /// <param name="inMinutes">it's a flag that indicate if you want get current hours or current minutes.</param>
    /// <returns>current timespan</returns>
    TimeSpan GetCurrentOffset(bool inMinutes = false);

    /// <summary>
    /// 	This property indicates if the list of day buttons can be enabled based on mode.
    /// </summary>
    bool isDaysSelectorEnabled { get; set; }

    /// <summary>
    /// 	This method implements mode setter.
    /// </summary>
    /// <param name="mode">mode you want to set</param>
    void SetMode(EDateTimePickerMode mode);

    /// <summary>
    /// 	This property represent the day mask list
    /// </summary>
    int daysMask { get; set; }


}
