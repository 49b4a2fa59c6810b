/// <summary>
/// Week-timer calendar row whose own event is onYearTimerCalendarPopUpClick, plus a component click
/// callback, an icon setter and hide, disable and timer-mode flags.
/// </summary>
public interface syvelinIGui3dEveRowWeekTimerCalendarProController : syvelinIGui3dBaseController {
    syvelinGui3dEveRowProController baseItemRow { get; }

    syvelinGui3dEveRowWeekTimerCalendarProEvent onYearTimerCalendarPopUpClick { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    void SetIcon(IconModel icon);
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }

}
