/*
 * Describes a countdown with a TimeSpan time, a view mode, setTime with a start flag and an
 * end-time callback.
 */
using System;
using UnityEngine;

public interface syvelinIGui3dEveCountdownProController : syvelinIGui3dBaseController
{
    void setTime(TimeSpan time, bool start);

    ECountdownType viewMode { get; set; }
    TimeSpan time { get; set; }

    syvelinGui3dEveRowCountdownProEvent onEndTime { get; set; }
}
