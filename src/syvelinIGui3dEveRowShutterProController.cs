/// <summary>
/// Shutter row whose value is read as an int through GetValue or as an EShutterState through
/// GetValueAsEnum, but written only as an int.
/// </summary>
public interface syvelinIGui3dEveRowShutterProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool isTimerRow { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    int GetValue();
    syvelinGui3dEveRowShutterProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    /// <summary>
    /// Sets all three icons in one call, together with the state they belong to.
    /// </summary>
    void SetIcons(IconModel leftIcon, IconModel handIcon, IconModel rightIcon, EShutterState eState);
    void DisableAllInteraction(bool value);
    void SetValue(int newValue);
    IconModel arrowLeftIcon { get; }
    IconModel arrowRightIcon { get; }
    IconModel handIcon { get; }
    EShutterState GetValueAsEnum();
}
