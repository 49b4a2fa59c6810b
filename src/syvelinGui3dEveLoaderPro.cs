/*
 * Unity component that hosts an Eve loader controller: Awake switches off GUI layout and wakes the
 * controller, OnDestroy ends it, and syvelinController exposes it.
 */
using UnityEngine;

public class syvelinGui3dEveLoaderPro : MonoBehaviour
{
    #region Variables

    private syvelinGui3dEveLoaderProController _controller = new syvelinGui3dEveLoaderProController();

    #endregion

    #region Interface

    public syvelinIGui3dEveLoaderProController syvelinController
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
