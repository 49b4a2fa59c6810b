/// <summary>
/// Row holding a TimeIntervalModel in Value, with an onValueChange callback and hide, disable and
/// timer-mode flags.
/// </summary>
public interface syvelinIGui3dEveRowTimeIntervalProController : syvelinIGui3dBaseController {

    syvelinGui3dEveRowTimeIntervalProEvent onValueChange { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    TimeIntervalModel Value { get; set; }

}
