/*
 * Declares a remote-control screen controller that exposes a list view and callback slots grouped
 * by source: element clicks and pointer presses, navigator commands, and numeric pad presses. Init
 * takes a RemoteControllerModel. Both setValue overloads push an on or off state tagged with an
 * int source, either for a navigator command or for a keypad number of a given EKeyPadType.
 */
using UnityEngine;

public interface syvelinIGui3dEveRemoteControlProController : syvelinIGui3dBaseController
    {

    #region PROPERTIES
    syvelinIGui3dListProController listView { get; }

    syvelinGui3dEveRemoteControlProEvent onDownElementClick { get; set; }
    syvelinGui3dEveRemoteControlProEvent onDownElementPointerDown { get; set; }
    syvelinGui3dEveRemoteControlProEvent onDownElementPointerUp { get; set; }
    syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorDownEvent { get; set; }
    syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorUpEvent { get; set; }
    syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorEvent { get; set; }
    syvelinGui3dEveRemoteControlNumericPadProEvent onNumberCallback { get; set; }
    syvelinGui3dEveRemoteControlNumericPadProEvent onNumberUpCallback { get; set; }
    syvelinGui3dEveRemoteControlNumericPadProEvent onNumberDownCallback { get; set; }

    /// <summary>
    /// Building and destroying list view elements is handed to caller-supplied event handlers
    /// rather than fixed methods.
    /// </summary>
    syvelinGui3dEveRemoteControlBuilListViewProEvent buildListViewElement { get; set; }

    syvelinGui3dEveRemoteControlDestroyListViewProEvent destroyListView { get; set; }

    bool isFeedbackBarVisible { get; set; }

    #endregion
    #region METHODS

    /// <summary>
    /// Timings are held per ENavigatorCommand, so the setter and getter both take the command as
    /// their key.
    /// </summary>
    void setCommandTime(float value, ENavigatorCommand command);
    float getCommandTime(ENavigatorCommand command);
    void setAxis(EGesture gesture, bool value);

    void Init(RemoteControllerModel remote);

    void setValue(bool value, int source, ENavigatorCommand command);
    void setValue(bool value, int source, int number, EKeyPadType keyPad);
    #endregion
}
