/*
 * Declares a navigator controller that exposes an image controller named joystick and keeps the
 * last ENavigatorCommand in a settable property. It reports commands through down, up and general
 * callbacks, plus an end-drag event. Timings are set and read per command, and gestures are
 * toggled per EGesture. setValue pushes an on or off state for one command.
 */
using UnityEngine;


public interface syvelinIGui3dEveRemoteNavigatorProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES

    ENavigatorCommand lastCommand { get; set; }

    syvelinIGui3dImageProController joystick { get; }

    syvelinGui3dEveRemoteNavigatorEvent onEndDrag { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandCallback { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandDownCallback { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandUpCallback { get; set; }
    #endregion

    #region METHODS
    void setCommandTime(float value, ENavigatorCommand eCommand);
    float getCommandTime(ENavigatorCommand eCommand);

    /// <summary>
    /// Takes a normal and a selected icon, colour, offset and size for the button bound to
    /// eCommand. isSwitch and switchState choose its switch behaviour, and switchState defaults to
    /// false when omitted.
    /// </summary>
    void setFunctionButton(Texture2D icon,
                            Color32 color,
                            Vector2 iconOffset,
                            Vector2 iconSize,
                            Texture2D iconSelected,
                            Color32 colorSelected,
                            Vector2 iconSelectedOffset,
                            Vector2 iconSelectedSize,
                            ENavigatorCommand eCommand,
                            bool isSwitch,
                            bool switchState = false);

    void setAxis(EGesture gesture, bool value);

    void setValue(bool value, ENavigatorCommand eCommand);
    #endregion
}
