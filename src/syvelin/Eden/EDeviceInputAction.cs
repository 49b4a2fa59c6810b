/*
 * Mouse and keyboard input actions, with Unknown as the zero default value.
 */
namespace syvelin.Eden
{
    public enum EDeviceInputAction
    {
        Unknown,
        MouseRightClick,
        MouseLeftDown,
        MouseLeftUp,
        MouseLeftClick,
        MouseLeftDoubleClick,
        MouseMove,
        MouseScroll,
        KeyboardString,
        KeyboardVirtualKey

    }
}
