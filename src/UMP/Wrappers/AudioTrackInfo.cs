/*
 * Audio payload of TrackInfo at offset 20: channel count, then rate, both as ints.
 */
namespace UMP.Wrappers
{
    internal struct AudioTrackInfo
    {
        public int Channels;
        public int Rate;
    }
}
