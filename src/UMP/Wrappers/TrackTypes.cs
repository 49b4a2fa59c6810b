/*
 * Int track kinds; Unknown is -1, so Audio, Video and Text get 0, 1 and 2.
 */
namespace UMP.Wrappers
{
    internal enum TrackTypes : int
    {
        Unknown = -1,
        Audio,
        Video,
        Text
    }
}
