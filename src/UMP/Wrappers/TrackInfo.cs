/*
 * Explicit-layout native track record: five 4-byte fields at offsets 0 to 16, followed by Audio
 * and Video, which both start at offset 20.
 */
using System.Runtime.InteropServices;

namespace UMP.Wrappers
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct TrackInfo
    {
        [FieldOffset(0)]
        public int Codec;

        [FieldOffset(4)]
        public int Id;

        [FieldOffset(8)]
        public TrackTypes Type;

        [FieldOffset(12)]
        public int Profile;

        [FieldOffset(16)]
        public int Level;

        [FieldOffset(20)]
        public AudioTrackInfo Audio;

        /// <summary>
        /// Shares its bytes with Audio: Height aliases Channels and Width aliases Rate, so writing
        /// one struct overwrites the other.
        /// </summary>
        [FieldOffset(20)]
        public VideoTrackInfo Video;
    }
}
