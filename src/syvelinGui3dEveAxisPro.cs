/*
 * Unity component that owns one syvelinGui3dEveAxisProController and hands it this component's
 * lifetime: Awake passes this behaviour to the controller's onAwake, OnDestroy calls its
 * onDestroy, and syvelinController exposes it through the interface.
 */
using UnityEngine;

//===============================================
// View
//===============================================

public class syvelinGui3dEveAxisPro : MonoBehaviour
{
    //=======================
    //      private
    //=======================

    #region private

    private syvelinGui3dEveAxisProController _controller = new syvelinGui3dEveAxisProController();

    #endregion

    public syvelinIGui3dEveAxisProController syvelinController
    {
        get { return _controller; }
    }

    #region unity callback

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
