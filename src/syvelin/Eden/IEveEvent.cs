/*
 * One Eve event with its EveEvent.EType kind, a timestamp, and one accessor per payload type:
 * completed, error, frame, download configuration, reconnect and found.
 */
using System;

namespace syvelin.Eden
{
    public interface IEveEvent
    {
        EveEvent.EType                  eType                       { get; }
        DateTime                        dateTime                    { get; }

        EveEventCompleted               eventCompleted              { get; }
        EveEventError                   eventError                  { get; }
        EveEventFrame                   eventFrame                  { get; }
        EveEventDownloadConfiguration   eventDownloadConfiguration  { get; }
        EveEventReconnect               eventReconnect              { get; }
        EveEventFound                   eventFound                  { get; }
    }
}
