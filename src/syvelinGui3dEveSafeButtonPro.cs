/*
 * Hosts the safe button controller on a Unity object: Awake turns off OnGUI layout and passes the
 * component to onAwake, and OnDestroy forwards teardown.
 */
using UnityEngine;

using syvelin.Unity.Gui;

public class syvelinGui3dEveSafeButtonPro : MonoBehaviour
{
    syvelinGui3dEveSafeButtonProController _controller = new syvelinGui3dEveSafeButtonProController();

    #region Public_syvelinGui3dEveSafeButtonPro

    public syvelinIGui3dEveSafeButtonProController syvelinController { get { return _controller; } }

    #endregion

    #region Monobehaviour

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);

    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    #endregion
};
