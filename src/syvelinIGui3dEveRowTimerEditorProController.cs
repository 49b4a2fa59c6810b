/// <summary>
/// Timer-editor row exposing a timer button click callback, a component click callback, an icon
/// setter and hide, disable and timer-mode flags.
/// </summary>
public interface syvelinIGui3dEveRowTimerEditorProController : syvelinIGui3dBaseController {
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowTimerEditorProEvent onTimerButtonClick { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    void SetIcon(IconModel icon);
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }

}
