/*
 * Declares a forced-timer row with a start and an end DateTime and a get-only componentValue
 * string. A row component is added through AddComponent, which is overloaded for twelve row
 * controller interfaces. Edit and delete actions are reported through two callbacks of the same
 * event type, and the look is chosen by an EForceTimerRowStyle.
 */
using UnityEngine;


public interface syvelinIGui3dEveRowForceTimerProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES

    syvelinGui3dEveRowForceTimerProEvent onEditValueCallback { get; set; }

    syvelinGui3dEveRowForceTimerProEvent onDeleteCallback { get; set; }

    System.DateTime startDateTime { get; set; }
    System.DateTime endDateTime { get; set; }

    string componentValue { get; }

    EForceTimerRowStyle uiStyle { get; set; }
    #endregion
    #region METHODS

    void AddComponent(syvelinIGui3dEveRowSwitchProController cmp);
    void AddComponent(syvelinIGui3dEveRowChronothermostatProController cmp);
    void AddComponent(syvelinIGui3dEveRowRemoteScenarioProController cmp);
    /// <summary>
    /// This is the only overload that carries extra data: a list of Color32 preset colours and a
    /// title string.
    /// </summary>
    void AddComponent(syvelinIGui3dEveRowRGBProController cmp, System.Collections.Generic.List<UnityEngine.Color32> presetColors, string title);
    void AddComponent(syvelinIGui3dEveRowLockProController cmp);
    void AddComponent(syvelinIGui3dEveRowPulseProController cmp);
    void AddComponent(syvelinIGui3dEveRowDropDownProController cmp);
    void AddComponent(syvelinIGui3dEveRowScenarioProController cmp);
    void AddComponent(syvelinIGui3dEveRowSeekerProController cmp);
    void AddComponent(syvelinIGui3dEveRowShutterProController cmp);
    void AddComponent(syvelinIGui3dEveRowSliderProController cmp);
    void AddComponent(syvelinIGui3dEveRowTunerProController cmp);
    #endregion
}
