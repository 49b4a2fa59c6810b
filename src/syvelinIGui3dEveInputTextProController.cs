/*
 * Text input row that wraps a base row and reads and writes its text through GetValue and
 * SetValue. It raises onValueChange with itself as sender, and its switches cover password mode,
 * staying open, visibility, disabling and timer mode.
 */
using static syvelin.Eden.SceneGraph;

public delegate void syvelinIGui3dEveInputTextProEvent(syvelinIGui3dEveInputTextProController sender);
public interface syvelinIGui3dEveInputTextProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    bool isFeedbackBarVisible { set; get; }
    bool isArrowSubMenuVisible { set; get; }
    bool IsHide { set; get; }
    bool IsDisable { set; get; }
    bool isTimerMode { set; get; }
    bool isPassword { set; get; }
    bool isAlwaysOpen { set; get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { set; get; }
    syvelinIGui3dEveInputTextProEvent onValueChange { set; get; }

    string GetValue();
    void SetValue(string value);
    void SetIcon(IconModel icon);
}
