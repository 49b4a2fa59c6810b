/*
 * Declares callback types with no arguments for when the webcam starts, stops and updates.
 */
namespace TBEasyWebCam.CallBack
{
    public delegate void EasyWebCamStartedDelegate();
    public delegate void EasyWebCamStopedDelegate();
    public delegate void EasyWebCamUpdateDelegate();
}
