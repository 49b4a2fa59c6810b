/// <summary>
/// Event summary holding a day mask, hour and minute bytes and a disable flag, with a value button
/// and time, value and state callbacks.
/// </summary>
public interface syvelinIGui3dEventSummaryProController : syvelinIGui3dBaseController {
    syvelinIGui3dButtonProController valueController { get; }
    int maskDays { get; set; }
    byte hours { get; set; }
    byte minutes { get; set; }
    bool disable { get; set; }
    syvelinGui3dEventSummaryProControllerEvent onEditTimeCallback { get; set; }
    syvelinGui3dEventSummaryProControllerEvent onEditValueCallback { get; set; }
    syvelinGui3dEventSummaryProControllerEvent onStateCallback { get; set; }

}
