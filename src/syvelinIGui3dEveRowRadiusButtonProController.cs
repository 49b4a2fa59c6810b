/*
 * Declares a row with an int id, input and radiusEnabled flags, a bool radiusValue and a settable
 * text value. Selection and text changes are reported through two callbacks.
 * enableTextChangeOnRadioSelected is a separate flag for text changes on selection.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowRadiusButtonProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    int id { get; set; }
    bool inputEnabled { get; set; }
    bool radiusEnabled { get; set; }
    bool radiusValue { get; set; }
    bool enableTextChangeOnRadioSelected { get; set; }
    string textValue { get; set; }

    syvelinGui3dEveRowRadiusButtonProSelectionEvent onSelectionChange { get; set; }
    syvelinGui3dEveRowRadiusButtonProTextEvent onTextChange { get; set; }

    #endregion
    #region METHODS
    #endregion
}
