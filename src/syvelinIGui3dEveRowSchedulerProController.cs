/// <summary>
/// Scheduler row holding a start and end DateTime, an int dayMask, a string ID and a daily-interval
/// flag, with callbacks for delete, option button, daily-interval change and date-time change.
/// </summary>
public interface syvelinIGui3dEveRowSchedulerProController : syvelinIGui3dBaseController {

    syvelinGui3dEveRowSchedulerProEvent onDeleteCallback { get; set; }
    syvelinGui3dEveRowSchedulerProEvent onOptionButtonCallback { get; set; }
    syvelinGui3dEveRowSchedulerProEvent onDailyIntervalValueChangeCallback { get; set; }
    syvelinGui3dEveRowSchedulerProEvent onDateTimeValueChangeCallback { get; set; }
    System.DateTime startDateTime { get; set; }
    System.DateTime endDateTime { get; set; }
    int dayMask { get; set; }
    string ID { get; set; }
    void SetOptionIcon(IconModel icon);
    bool isDailyInterval { get; set; }

}
