/*
 * Audio and video format enums, with Mp3 or Mp4 as zero and Unknown last in each.
 */
namespace UMP.Services
{
    public enum AudioFormat
    {
        Mp3 = 0,
        Aac,
        Vorbis,
        Opus,
        Unknown
    }

    public enum VideoFormat
    {
        Mp4 = 0,
        WebM,
        Mobile,
        Flv,
        Unknown
    }
}
