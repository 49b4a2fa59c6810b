/*
 * Declares a lock row holding a bool value plus a password string and an ELockRequestPasswordMode.
 * It exposes its lock mesh and an inner component. The value can be read, set or returned as a
 * string, and changes are reported through a value change callback.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowLockProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinGui3dEveRowLockProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }

    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isBlinking { get; set; }
    bool isTimerMode { get; set; }
    ELockRequestPasswordMode passwordMode { get; set; }

    syvelinIGui3dMesh lockMesh { get; }
    #endregion
    #region METHODS
    bool GetValue();
    void SetValue(bool value);
    void SetIcon(IconModel icon);
    /// <summary>
    /// A single bool sets interaction for the whole row at once.
    /// </summary>
    void DisableAllInteraction(bool value);

    IconModel GetIcon();
    string GetValueAsString();

    string password { get; set; }

    syvelinIGui3dBaseController component { get; }
    #endregion

}
