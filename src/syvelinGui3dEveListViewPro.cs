/*
 * A Unity component that creates one list-view controller, hands itself to it in Awake and
 * forwards OnDestroy, exposing the controller through its interface.
 */
using UnityEngine;


using System.Linq.Expressions;


/// <summary>
/// Unityインタフェース改善化スクリプト
/// </summary>
public class syvelinGui3dEveListViewPro : MonoBehaviour
{
    private syvelinGui3dEveListViewProController _controller = new syvelinGui3dEveListViewProController();

    /// <summary>
    /// Gets the gui3d controller.
    /// </summary>
    /// <value>The gui3d controller.</value>
    public syvelinIGui3dEveListViewProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
