/*
 * Video payload of TrackInfo at offset 20, with Height stored before Width.
 */
namespace UMP.Wrappers
{
    internal struct VideoTrackInfo
    {
        public int Height;
        public int Width;
    }
}
