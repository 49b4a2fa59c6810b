/// <summary>
/// Row control holding a single bool through GetValue and SetValue, with an icon, hide and disable
/// flags, a value-change callback, and direct access to its scenarioText and scenarioMesh parts.
/// </summary>
public interface syvelinIGui3dEveRowScenarioProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    void SetIcon(IconModel icon);
    void DisableAllInteraction(bool value);
    bool GetValue();
    void SetValue(bool Newvalue);
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isScenarioGfxActive { get; }
    bool isTimerMode { get; set; }
    IconModel GetIcon();
    syvelinGui3dEveRowScenarioProEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    syvelinIGui3dMeshText scenarioText { get; }
    syvelinIGui3dMesh scenarioMesh { get; }

}
