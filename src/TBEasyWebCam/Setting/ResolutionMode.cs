/*
 * Webcam resolution choices, each a distinct single bit of a byte, from 1 to 32.
 */
namespace TBEasyWebCam.Setting
{
    public enum ResolutionMode : byte
    {
        HD = 1,
        FullHD = 2,
        HighestResolution = 4,
        MediumResolution = 8,
        LowestResolution = 16,
        CustomResolution = 32
    }
}
