/// <summary>
/// Tab list wrapping a list controller. RemoveAllItems takes a destroy flag that defaults to true,
/// and Animate and Hide sit beside the start and end animation callbacks and the isOnAnimation and
/// isHide state.
/// </summary>
public interface syvelinIGui3dEveTabListProController : syvelinIGui3dBaseController {
    syvelinIGui3dListProController list { get; set; }
    void AddItem(syvelinIGui3dBaseController item);
    void RemoveAllItems(bool destroy = true);
    void Animate(bool show);
    void Hide();
    void UnSelect();
    syvelinGui3dEveTabListAnimationProEvent onEndAnimation { get; set; }
    syvelinGui3dEveTabListAnimationProEvent onStartAnimation { get; set; }
    syvelinGui3dEveTabListProEvent onOptionClickedCallback { get; set; }
    bool isOnAnimation { get; }
    bool isHide { get; }
    bool isEditable { get; set; }
    bool hideText { get; set; }
}
