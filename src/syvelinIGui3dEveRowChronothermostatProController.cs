/*
 * Declares a chronothermostat row holding one bool value that can be read, set, or returned as a
 * string. It adds value change and pop-up click callbacks, an icon that can be set and read back,
 * and an exposed switch label text mesh.
 */
using UnityEngine;
public interface syvelinIGui3dEveRowChronothermostatProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveChronothermostatRowProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveChronothermostatRowProEvent onChronothermostatPopUpClick { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    #endregion
    #region METHODS
    bool GetValue();
    void SetIcon(IconModel icon);
    /// <summary>
    /// A single bool sets interaction for the whole row at once.
    /// </summary>
    void DisableAllInteraction(bool value);

    void SetValue(bool value);
    IconModel GetIcon();

    string GetValueAsString();

    syvelinIGui3dMeshText switchLabel { get; }

    #endregion
}
