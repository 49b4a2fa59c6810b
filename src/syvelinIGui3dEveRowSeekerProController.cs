/// <summary>
/// Seeker row whose value is a syvelin.Eden.SceneGraph.ESeekerValue, with separate previous and
/// next buttons that each have an icon, a mesh and an active-graphics flag. SetIcon sets both icons
/// in one call, and interactionMode holds an ESeekerInteractionMode next to the usual hide,
/// disable, timer and callback members.
/// </summary>
public interface syvelinIGui3dEveRowSeekerProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isButtonPrevGfxActive { get; }
    bool isButtonNextGfxActive { get; }
    bool isTimerMode { get; set; }
    syvelin.Eden.SceneGraph.ESeekerValue GetValue();
    void SetValue(syvelin.Eden.SceneGraph.ESeekerValue eValue);
    void SetIcon(IconModel iconPrev, IconModel iconNext);
    void DisableAllInteraction(bool value);
    syvelinGui3dEveRowSeekerProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    IconModel prevIcon { get; }
    IconModel nextIcon { get; }
    syvelinIGui3dMesh buttonPrevMesh { get; }
    syvelinIGui3dMesh buttonNextMesh { get; }
    ESeekerInteractionMode interactionMode { get; set; }

}
