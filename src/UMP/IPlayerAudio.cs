/*
 * Internal contract that exposes the available audio tracks and a settable current track.
 */
namespace UMP
{
    internal interface IPlayerAudio
    {
        MediaTrackInfo[] AudioTracks { get; }

        MediaTrackInfo AudioTrack { get; set; }
    }
}
