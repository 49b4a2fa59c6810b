/// <summary>
/// Row bound to a CheckInUser through data, with an icon, a disable-all-interaction switch, and
/// separate value-change and clicked callbacks that share one event type.
/// </summary>
public interface syvelinIGui3dEveRowUserProController : syvelinIGui3dBaseController {
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    void SetIcon(IconModel icon);
    void DisableAllInteraction(bool value);
    syvelinGui3dEveRowUserProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    syvelinGui3dEveRowUserProEvent onClickedCallback { get; set; }
    IconModel GetIcon();
    CheckInUser data { get; set; }

}
