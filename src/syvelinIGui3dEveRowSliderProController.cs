/// <summary>
/// Slider row with a float value bounded by min, max and step and shown with a digits count and a
/// suffix string. The value property has only a getter, so writes go through SetValue.
/// onSliderUpCallback is a separate callback from onValueChangeCallback, and isRightToLeft is a
/// settable flag.
/// </summary>
public interface syvelinIGui3dEveRowSliderProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool isRightToLeft { get; set; }
    void SetIcon(IconModel icon);
    void DisableAllInteraction(bool value);
    syvelinGui3dEveRowSliderProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowSliderProEvent onSliderUpCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    System.String suffix { get; set; }
    int digits { get; set; }
    float min { get; set; }
    float max { get; set; }
    float step { get; set; }
    float value { get; }
    float zHeigthNumericPad { get; set; }
    void SetValue(float value);
}
