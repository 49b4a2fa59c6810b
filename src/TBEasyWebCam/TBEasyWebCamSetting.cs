/*
 * Holds the camera setup enums: resolution presets, orientation, which camera to use, and the
 * flash, torch and focus modes. ResolutionMode and FocusMode give each member its own bit. The
 * Setting namespace repeats FocusMode and FlashMode as separate types with the same values.
 */
namespace TBEasyWebCam
{
    /// <summary>
    /// Each member is its own bit, from HD at 1 up to CustomResolution at 32, so every value fits
    /// the byte underlying type.
    /// </summary>
    public enum ResolutionMode : byte
    {
        HD = 1 << 0,            // 1280x720p (1366x768p)
        FullHD = 1 << 1,        // 1920x1080p
        HighestResolution = 1 << 2, // Highest possible in your device
        MediumResolution = 1 << 3,  // Medium resolution in your device
        LowestResolution = 1 << 4,   // Lowest possible in your device
        CustomResolution = 1 << 5
    }

    public enum CameraOrientation
    {
        LandscapeLeft,
        Portrait,
        LandscapeRight,
        PortraitUpsideDown
    }


    public enum CameraMode
    {
        Rear,
        Front,
        None
    }

    public enum FlashMode
    {
        Auto,
        On,
        Off
    }

    public enum TorchMode
    {
        Off,
        On
    }

    /// <summary>
    /// Off is zero and every other mode is a single bit; for example, AutoFocus is 2 and MacroFocus
    /// is 8.
    /// </summary>
    public enum FocusMode
    {
        Off = 0,
        TapToFocus = 1 << 0,
        AutoFocus = 1 << 1,
        SoftFocus = 1 << 2,
        MacroFocus = 1 << 3
    }

}



namespace TBEasyWebCam.Setting
{
    /// <summary>
    /// Has the same names and numbers as TBEasyWebCam.FocusMode but is a separate type, so
    /// converting between the two needs an explicit cast, which keeps the number.
    /// </summary>
    public enum FocusMode
    {
        Off = 0,
        TapToFocus = 1 << 0,
        AutoFocus = 1 << 1,
        SoftFocus = 1 << 2,
        MacroFocus = 1 << 3
    }

    /// <summary>
    /// Matches TBEasyWebCam.FlashMode member by member: Auto 0, On 1, Off 2.
    /// </summary>
    public enum FlashMode
    {
        Auto,
        On,
        Off
    }
}
