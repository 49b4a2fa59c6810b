/*
 * Declares a chart row over a base syvelinGui3dEveRowProController. It adds a chart pop-up click
 * callback, a child component click callback, an icon setter and hide, disable and timer-mode
 * flags.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowChartProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChartProEvent onChartPopUpClick { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    #endregion
    #region METHODS
    void SetIcon(IconModel icon);
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }

    #endregion

}
