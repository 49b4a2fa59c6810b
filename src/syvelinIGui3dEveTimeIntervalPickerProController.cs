/// <summary>
/// Picker editing a TimeIntervalModel Value, with cancel and OK callbacks.
/// </summary>
public interface syvelinIGui3dEveTimeIntervalPickerProController : syvelinIGui3dBaseController {
    TimeIntervalModel Value{ get; set; }
    syvelinGui3dEveTimeIntervalPickerProEvent onCancelCallback { get; set; }
    syvelinGui3dEveTimeIntervalPickerProEvent onOkCallback { get; set; }
}
