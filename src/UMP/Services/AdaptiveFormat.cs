/*
 * Adaptive stream category: None is the zero default, otherwise Audio or Video.
 */
namespace UMP.Services
{
    public enum AdaptiveFormat
    {
        None = 0,
        Audio,
        Video
    }
}
