/*
 * Describes a scene with a login view, a client controller, an auto-connect flag, and calls to
 * connect with the first favorite login and to build a demo scene.
 */
using UnityEngine;

public interface syvelinIEdenSceneController
{
    // Properties
    syvelinIGui3dLogin2Controller login { get; }
    syvelinIEdenClientController client { get; }
    bool autoConnect { get; set; }

    // Public functions
    void ConnectFirstFavoriteLogin();
    void BuildDemoScene();
}
