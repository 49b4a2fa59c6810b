/*
 * Unity component that hosts an Eve list controller: Awake switches off GUI layout and wakes the
 * controller with this behaviour, OnDestroy tears it down, and syvelinController exposes it
 * through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveListPro : MonoBehaviour
{
    #region Variables

    private syvelinGui3dEveListProController _controller = new syvelinGui3dEveListProController();

    #endregion

    #region Interface

    public syvelinIGui3dEveListProController syvelinController
    {
        get { return _controller; }
    }

    #endregion

    #region Behaviour

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    #endregion
}
