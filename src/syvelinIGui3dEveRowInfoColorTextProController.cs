/*
 * Declares a row that shows coloured text through an exposed text controller. The colour is set by
 * SetColor and the text by SetText. It also has an x offset for the text, a text scale factor, a
 * map size, a map template flag and a blinking flag.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowInfoColorTextProController : syvelinIGui3dBaseController
{
    #region PROPERTIES
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    syvelinGui3dEveRowInfoColorTextProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    syvelinIGui3dTextProController infoText { get; }

    float textXOffest { get; set; }

    float textScaleFactor { get; set; }

    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isBlinking { get; set; }

    bool isTimerMode { get; set; }
    float mapHSize { get; set; }
    syvelinIGui3dBaseController component { get; }

    bool isInMapTemplate { get; set; }

    #endregion
    #region METHODS

    void SetColor(Color newColor);
    /// <summary>
    /// fontText defaults to -1f when the caller omits it.
    /// </summary>
    void SetText(string newText, float fontText = -1f);
    #endregion

}
