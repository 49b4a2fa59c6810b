namespace TBEasyWebCam.Setting
{
    /// <summary>
    /// Off is zero, so a default TorchMode value means torch off.
    /// </summary>
    public enum TorchMode : int
    {
        Off = 0, // mode torch OFF
        On = 1, // mode torch ON
    }
}
