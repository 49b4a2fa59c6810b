/*
 * Read-only view of one logic message: its source, raw command text, tag, fid and mid ids, status
 * flags, whether it wants a reply, its expiry time and state, an end flag and its start time.
 */
using System;

namespace syvelin.Eden
{
    public interface IEdenLogicFrame
    {
        string  source          { get; }
        string  rawCommand      { get; }
        string  tag             { get; }
        int     fid             { get; }
        int     mid             { get; }
        int     statusFlags     { get; }

        bool    wantsReturn     { get; }
        int     msExpiringTime  { get; }

        bool    isExpired       { get; }
        bool    isEnd           { get; }

        DateTime    startTime   { get; }

        string      ToString    ();
    }
}
