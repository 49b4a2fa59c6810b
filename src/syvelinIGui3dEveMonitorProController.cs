/// <summary>
/// Contract for a log monitor that can be paused and resumed.
/// </summary>
public interface syvelinIGui3dEveMonitorProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// 	This method add log list
    /// </summary>
    /// <param name="text">text to show</param>
    /// <param name="logType">it indicates the type of message (xcmd, dcmd or system)</param>
    void addLogToList(string text, ELogType logType);

    syvelinGui3dEveMonitorProEvent onPause { set; get; }
    syvelinGui3dEveMonitorProEvent onResume { set; get; }

}
