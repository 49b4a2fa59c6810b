/*
 * Internal contract for Spu tracks: the track list, the current selection, and loading a subtitle
 * file by Uri with a bool result.
 */
using System;

namespace UMP
{
    internal interface IPlayerSpu
    {
        MediaTrackInfo[] SpuTracks { get; }

        MediaTrackInfo SpuTrack { get; set; }

        bool SetSubtitleFile(Uri path);
    }
}
