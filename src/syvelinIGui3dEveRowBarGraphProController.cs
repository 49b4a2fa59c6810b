/*
 * Declares a row that shows a bar graph between settable min and max floats, with a settable
 * value, a text label and hide, disable and timer-mode flags.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowBarGraphProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    bool isArrowSubMenuVisible { get; set; }

    bool isTimerMode { get; set; }

    bool isDisable { get; set; }
    bool isHide { get; set; }
    bool hideText { get; set; }

    float min { get; set; }
    float max { get; set; }
    float value { get; set; }


    #endregion

    #region METHODS
    /// <summary>
    /// Takes the visual style, the orientation, the bar count and four Color32 values a to d in one
    /// call.
    /// </summary>
    void SetMeshBarGraph(EBarGraphVisual eGfxType, EBarGraphOrientation eOrientationType, int nBar, Color32 a, Color32 b, Color32 c, Color32 d);

    void SetTextValue(string value);
    #endregion
}
